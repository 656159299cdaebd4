-- Attendance calculation (CalculateAttendance): the columns its master queries read, the tables it looks in for
-- every employee and day, and the built-in rows it refers to by id. SQLite syntax, run by db/create.sh after
-- schema.sql.

-- Category rules read for each employee (vw_AttCalculation_Categories is "select * from Categories").
ALTER TABLE Categories ADD CalQuarterForLessDurMins int;
ALTER TABLE Categories ADD CalThreeFourLessDurationMins int;
ALTER TABLE Categories ADD DeductLessDurationLeaveType1 int;
ALTER TABLE Categories ADD DeductLessDurationLeaveType2 int;
ALTER TABLE Categories ADD DeductLessDurationLeaveType3 int;
ALTER TABLE Categories ADD DeductSinglePunchLeaveDay nvarchar(255) COLLATE NOCASE;
ALTER TABLE Categories ADD DeductSinglePunchLeaveType1 int;
ALTER TABLE Categories ADD DeductSinglePunchLeaveType2 int;
ALTER TABLE Categories ADD DeductSinglePunchLeaveType3 int;
ALTER TABLE Categories ADD ExcludeLateEarlyOnWOHO int;
ALTER TABLE Categories ADD IsAbsentERecInPenalty int;
ALTER TABLE Categories ADD IsAbsentLRecInPenalty int;
ALTER TABLE Categories ADD IsAbsentLessDInPenalty int;
ALTER TABLE Categories ADD IsCalThreeFourForLessDuration int;
ALTER TABLE Categories ADD IsCaleQuarterLessDuration int;
ALTER TABLE Categories ADD IsContiEarlyInPenalty int;
ALTER TABLE Categories ADD IsContiLateInPenalty int;
ALTER TABLE Categories ADD IsDSameDayForCLate int;
ALTER TABLE Categories ADD IsDailyEarlyByMinsInPenalty int;
ALTER TABLE Categories ADD IsDailyLateByMinsInPenalty int;
ALTER TABLE Categories ADD IsDeductLeaveForZeroDuration int;
ALTER TABLE Categories ADD IsDeductLeaveWhenLessDurarion int;
ALTER TABLE Categories ADD IsDeductLeaveWhenSinglePunch int;
ALTER TABLE Categories ADD IsForwardContiLateNextMonth int;
ALTER TABLE Categories ADD IsHalfPresentERecInPenalty int;
ALTER TABLE Categories ADD IsHalfPresentLRecInPenalty int;
ALTER TABLE Categories ADD IsHalfPresentLessDInPenalty int;
ALTER TABLE Categories ADD IsMarkFullAInFullP int;
ALTER TABLE Categories ADD IsMarkLaEaInWOHO int;
ALTER TABLE Categories ADD IsMoreThan24Hours int;
ALTER TABLE Categories ADD IsOTApprovalRequired int;
ALTER TABLE Categories ADD IsRoundOTtoNearest int;
ALTER TABLE Categories ADD IsSetMEStatus int;
ALTER TABLE Categories ADD IsShiftMarkAfterInPenalty int;
ALTER TABLE Categories ADD IsWeeklyOff_HO_MaxOT int;
ALTER TABLE Categories ADD MaxProductionIncentive int;
ALTER TABLE Categories ADD MinAllowedOutDuration int;
ALTER TABLE Categories ADD MinDiffBetweenTwoPunch int;
ALTER TABLE Categories ADD P1P2_FullDayMins int;
ALTER TABLE Categories ADD P1P2_HalfDayMins int;
ALTER TABLE Categories ADD RoundOTtoNearestMins int;
ALTER TABLE Categories ADD ShiftId int;
ALTER TABLE Categories ADD ShortLeaveDuration int;
ALTER TABLE Categories ADD Weekly_HO_OffMaxOT int;

-- The date an employee's shift pattern (rotation) was assigned from.
ALTER TABLE Employees ADD ShiftPatternAssignedOn datetime;

-- Master settings read by the calculation (vw_AttCalculation_MasterSettingsDetails).
ALTER TABLE MasterSettings ADD AutoGrantAutoForwardCOff int DEFAULT 0;
ALTER TABLE MasterSettings ADD InWorkCode int;
ALTER TABLE MasterSettings ADD OutWorkCode int;
ALTER TABLE MasterSettings ADD BreakInWorkCode int;
ALTER TABLE MasterSettings ADD BreakOutWorkCode int;
ALTER TABLE MasterSettings ADD CDiffDaySBeginInTime int DEFAULT 0;
ALTER TABLE MasterSettings ADD ChpredayshiftForNS int DEFAULT 0;
ALTER TABLE MasterSettings ADD IsCheckAttRecalculation int DEFAULT 0;
ALTER TABLE MasterSettings ADD IsCheckCateroryWiseDevice int DEFAULT 0;
ALTER TABLE MasterSettings ADD IsCloudApp int DEFAULT 0;
-- Read by the service's recalculation job before it calculates (a header row in its export files).
ALTER TABLE MasterSettings ADD IsAttShowHeader int DEFAULT 0;

-- Export of calculated attendance to a customer's database (the service creates the same table when it is missing; the
-- calculation reads it first): off on a new installation, seeded as the service seeds it.
CREATE TABLE ParallelAttExportDetails (
    IsParallelAttExport bit DEFAULT 0,
    DatabaseType nvarchar(255) COLLATE NOCASE, DatabaseServer nvarchar(255) COLLATE NOCASE, DatabaseName nvarchar(255) COLLATE NOCASE,
    UserName nvarchar(255) COLLATE NOCASE, DatabasePassword nvarchar(255) COLLATE NOCASE, Authentication nvarchar(255) COLLATE NOCASE,
    PortNumber nvarchar(255) COLLATE NOCASE, ServiceName nvarchar(255) COLLATE NOCASE, FilePath nvarchar(255) COLLATE NOCASE,
    TableNameMappedField nvarchar(255) COLLATE NOCASE, AttendanceDateMappedField nvarchar(255) COLLATE NOCASE,
    EmployeeCodeMappedField nvarchar(255) COLLATE NOCASE, EmployeeCodeInDeviceMappedField nvarchar(255) COLLATE NOCASE,
    EmpNameMappedField nvarchar(255) COLLATE NOCASE, DepartmentMappedField nvarchar(255) COLLATE NOCASE,
    EmpLocationMappedField nvarchar(255) COLLATE NOCASE, EmployeeLocationMappedField nvarchar(255) COLLATE NOCASE,
    IsEmployeeCodePrefix bit DEFAULT 0, EmployeeCodePrefixText nvarchar(255) COLLATE NOCASE, EmployeeCodeLength int DEFAULT 0,
    InTimeMappedField nvarchar(255) COLLATE NOCASE, IsInTimeDataTime bit DEFAULT 0, InTimeDateFormat nvarchar(255) COLLATE NOCASE, InTimeNullValue nvarchar(255) COLLATE NOCASE,
    OutTimeMappedField nvarchar(255) COLLATE NOCASE, IsOutTimeDataTime bit DEFAULT 0, OutTimeDateFormat nvarchar(255) COLLATE NOCASE, OutTimeNullValue nvarchar(255) COLLATE NOCASE,
    LateByMappedField nvarchar(255) COLLATE NOCASE, LateByFormat nvarchar(255) COLLATE NOCASE,
    EarlyByMappedField nvarchar(255) COLLATE NOCASE, EarlyByFormat nvarchar(255) COLLATE NOCASE,
    OverTimeMappedField nvarchar(255) COLLATE NOCASE, OverTimeFormat nvarchar(255) COLLATE NOCASE,
    WorkDurationMappedField nvarchar(255) COLLATE NOCASE, WorkDurationFormat nvarchar(255) COLLATE NOCASE,
    TotalDurationMappedField nvarchar(255) COLLATE NOCASE, TotalDurationFormat nvarchar(255) COLLATE NOCASE,
    StatusMappedField nvarchar(255) COLLATE NOCASE, StatusCodeMappedField nvarchar(255) COLLATE NOCASE, PunchRecordsMappedField nvarchar(255) COLLATE NOCASE,
    ShiftCodeMappedField nvarchar(255) COLLATE NOCASE, ShiftBeginTimeMappedField nvarchar(255) COLLATE NOCASE, ShiftEndTimeMappedField nvarchar(255) COLLATE NOCASE,
    ReservedField1MappedField nvarchar(255) COLLATE NOCASE, ReservedField1MappedFieldValue nvarchar(255) COLLATE NOCASE,
    ReservedField2MappedField nvarchar(255) COLLATE NOCASE, ReservedField2MappedFieldValue nvarchar(255) COLLATE NOCASE,
    ReservedField3MappedField nvarchar(255) COLLATE NOCASE, ReservedField3MappedFieldValue nvarchar(255) COLLATE NOCASE
);
INSERT INTO ParallelAttExportDetails (IsParallelAttExport, DatabaseType, Authentication, DatabaseServer, DatabaseName) VALUES (0, 'SQL Server', 'Windows Authentication', 'Localhost', 'SmartOffice');

-- Payroll months: every recalculation (service jobs, monthly report) first asks whether a locked month covers the range.
CREATE TABLE PRoll_Month (
    PayrollMonthId INTEGER PRIMARY KEY AUTOINCREMENT,
    PayrollMonth datetime,
    PayrollBeginDate datetime,
    PayrollEndDate datetime,
    SalaryCalendayDays int,
    DailyHours float,
    IsAttendanceLocked int DEFAULT 0,
    IsPublishPayslip int DEFAULT 0,
    ActivityName nvarchar(255) COLLATE NOCASE,
    ModifiedBy nvarchar(255) COLLATE NOCASE,
    ModifiedDateTime datetime
);

-- Shift sources the calculation looks in, in its order: the employee's own shift, a shift rotation (roster), the
-- department's shift for the day, the category's shift; shift groups limit the automatic shift.
CREATE TABLE EmployeeShift (
    EmployeeShiftId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    ShiftId int,
    ShiftDate datetime,
    ToDate datetime,
    ShiftType nvarchar(255) COLLATE NOCASE,
    LastModifiedBy nvarchar(255) COLLATE NOCASE,
    LastModifiedDate datetime,
    IsApproved int DEFAULT 1
);
CREATE TABLE ShiftRoster (
    ShiftRotationMasterId INTEGER PRIMARY KEY AUTOINCREMENT,
    ShiftRotationMasterName nvarchar(255) COLLATE NOCASE,
    ShiftRotationType nvarchar(255) COLLATE NOCASE
);
CREATE TABLE ShiftRosterShifts (
    ShiftRosterShiftId INTEGER PRIMARY KEY AUTOINCREMENT,
    ShiftRotationMasterId int,
    ShiftDate datetime,
    ShiftId int
);
CREATE TABLE DepartmentShifts (
    DepartmentShiftId INTEGER PRIMARY KEY AUTOINCREMENT,
    DepartmentId int,
    ShiftDate datetime,
    ShiftId int
);
CREATE TABLE ShiftGroups (
    ShiftGroupId INTEGER PRIMARY KEY AUTOINCREMENT,
    ShiftGroupCode nvarchar(255) COLLATE NOCASE,
    ShiftGroupName nvarchar(255) COLLATE NOCASE,
    Description nvarchar(255) COLLATE NOCASE,
    ShiftIds nvarchar(255) COLLATE NOCASE
);


-- Days whose attendance an operator fixed by hand: the calculation leaves them as they are.
CREATE TABLE PreserveEmployeeAttendance (
    PreserveEmployeeAttendanceId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    AttendanceDate datetime,
    ToDate datetime,
    AttStatus nvarchar(255) COLLATE NOCASE,
    AppStatus nvarchar(255) COLLATE NOCASE,
    IsApproved int,
    Remarks nvarchar(4000) COLLATE NOCASE,
    ExcelShiftCode nvarchar(255) COLLATE NOCASE,
    ExcelInTime nvarchar(50) COLLATE NOCASE,
    ExcelOutTime nvarchar(50) COLLATE NOCASE,
    ExcelStatusCode nvarchar(255) COLLATE NOCASE,
    LastModifiedDate datetime
);

-- Status codes an installation renames (empty: the program's own codes).
CREATE TABLE CustomizeStatusCode (
    MainStatusCode nvarchar(255) COLLATE NOCASE,
    CustomStatusCode nvarchar(255) COLLATE NOCASE
);

-- Pay deducted per day for late coming / early going, per category, in bands of minutes (none on a new installation).
CREATE TABLE PRoll_DailyLOPSettings (
    DailyLOPSettingsId INTEGER PRIMARY KEY AUTOINCREMENT,
    CategoryId int,
    IsDailyLateEarlySettings int DEFAULT 0,
    LateDuration1Min int DEFAULT 0, LateDuration1Max int DEFAULT 0, LateDuration1DeductionPer float DEFAULT 0,
    LateDuration2Min int DEFAULT 0, LateDuration2Max int DEFAULT 0, LateDuration2DeductionPer float DEFAULT 0,
    LateDuration3Min int DEFAULT 0, LateDuration3Max int DEFAULT 0, LateDuration3DeductionPer float DEFAULT 0,
    LateDuration4Min int DEFAULT 0, LateDuration4Max int DEFAULT 0, LateDuration4DeductionPer float DEFAULT 0,
    EarlyDuration1Min int DEFAULT 0, EarlyDuration1Max int DEFAULT 0, EarlyDuration1DeductionPer float DEFAULT 0,
    EarlyDuration2Min int DEFAULT 0, EarlyDuration2Max int DEFAULT 0, EarlyDuration2DeductionPer float DEFAULT 0,
    EarlyDuration3Min int DEFAULT 0, EarlyDuration3Max int DEFAULT 0, EarlyDuration3DeductionPer float DEFAULT 0,
    EarlyDuration4Min int DEFAULT 0, EarlyDuration4Max int DEFAULT 0, EarlyDuration4DeductionPer float DEFAULT 0,
    SalaryHeadIds nvarchar(255)
);

-- Built-in rows the calculation refers to by id (the shift, leave-type and device lists show only the ids above them).
-- Shifts: 1 the weekly-off day, 2 the general shift timed by MasterSettings.ShiftBeginTime/ShiftEndTime, 3 no shift
-- (a day without an assigned shift), 4 a holiday; real shifts start at 5.
INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, RecordStatus, ShiftScheduleType, ShiftType) VALUES (1, 'Weekly Off', 'WO', '00:00', '00:00', 0, 0, 0, 0, '0', 1, 'Static', 'System');
INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, RecordStatus, ShiftScheduleType, ShiftType) VALUES (2, 'General Shift', 'GS', '09:00', '18:00', 0, 0, 540, 0, '0', 1, 'Static', 'System');
INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, RecordStatus, ShiftScheduleType, ShiftType) VALUES (3, 'No Shift', 'NA', '00:00', '00:00', 0, 0, 0, 0, '0', 1, 'Static', 'System');
INSERT INTO Shifts (ShiftId, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, ShiftDuration, IsGraceTimeApplicable, GraceTime, RecordStatus, ShiftScheduleType, ShiftType) VALUES (4, 'Holiday', 'HO', '00:00', '00:00', 0, 0, 0, 0, '0', 1, 'Static', 'System');
-- Leave types: 1 a restricted (optional) holiday, 2 a compensatory off; real leave types start at 3.
INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, IsLossOfPay, IsShortLeave, Gender) VALUES (1, 'RH', 'Restricted Holiday', 'Restricted Holiday', 1, 0, 0, 'All');
INSERT INTO LeaveTypes (LeaveTypeId, LeaveTypeCode, LeaveTypeName, FullLeaveName, RecordStatus, IsLossOfPay, IsShortLeave, Gender) VALUES (2, 'COFF', 'Comp Off', 'Compensatory Off', 1, 0, 0, 'All');
-- Devices the calculation writes into a day's record: 1 leave, 2 out-door duty, 3 no punch, 4 system entry (an out
-- punch the calculation adds), 5 manual entry; terminals start at 6.
INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, DeviceDirection, SerialNumber) VALUES (1, 'Leave', 'Leave', 'Alternate In\Out Device', 'LEAVE');
INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, DeviceDirection, SerialNumber) VALUES (2, 'Special Off Device', 'OD', 'Alternate In\Out Device', 'OD');
INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, DeviceDirection, SerialNumber) VALUES (3, 'No Punch', 'NP', 'Alternate In\Out Device', 'NOPUNCH');
INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, DeviceDirection, SerialNumber) VALUES (4, 'System Entry', 'SE', 'Alternate In\Out Device', 'SYSTEM');
INSERT INTO Devices (DeviceId, DeviceFName, DeviceSName, DeviceDirection, SerialNumber) VALUES (5, 'Manual Entry', 'ME', 'Alternate In\Out Device', 'MANUAL');

-- Comp off the calculation grants by itself for an off day worked, in a category with IsAutoGrantCompOff (it adds
-- the approved request and the comp-off balance beside it); the program's upgrade from version 8.7 makes the same table.
CREATE TABLE EmployeeCompOffAutoGrant (
    EmployeeCompOffAutoGrantId INTEGER PRIMARY KEY AUTOINCREMENT,
    CompOffGrantDate datetime,
    EmployeeId int,
    EligibleCompOff float
);

-- A day of an employee whose ShiftType is not 'Single Shift in a Day': up to nine shift slots (the MultiShifts of the
-- employee's multi-shift group), each with its punches, times, devices, minutes and status, then the day's leave,
-- special off, weekly off and holiday as in AttendanceLogs. The payroll run counts an employee's pay days from these
-- rows (the slot of PRoll_MasterCompany.FullPayMultiShiftId, weekly offs, holidays, leave) and the other slots'
-- minutes as overtime; the grids vw_MultiShiftAttendanceLogs1..9 read them.
CREATE TABLE MultiShiftAttendanceLogs (
    MultiShiftAttendanceLogsId INTEGER PRIMARY KEY AUTOINCREMENT,
    AttendanceDate datetime,
    EmployeeId int,
    MultiShiftId1 int, MultiShift1PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId1InTime nvarchar(50) COLLATE NOCASE, MultiShiftId1InDeviceId int, MultiShiftId1OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId1OutDeviceId int,
    MultiShiftId1Duration int DEFAULT 0, MultiShiftId1LateBy int DEFAULT 0, MultiShiftId1EarlyBy int DEFAULT 0, MultiShift1Remarks nvarchar(4000) COLLATE NOCASE, MultiShift1StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift1DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift1Status nvarchar(255) COLLATE NOCASE, MultiShift1DetailedStatus nvarchar(500) COLLATE NOCASE,
    MultiShiftId2 int, MultiShift2PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId2InTime nvarchar(50) COLLATE NOCASE, MultiShiftId2InDeviceId int, MultiShiftId2OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId2OutDeviceId int,
    MultiShiftId2Duration int DEFAULT 0, MultiShiftId2LateBy int DEFAULT 0, MultiShiftId2EarlyBy int DEFAULT 0, MultiShift2Remarks nvarchar(4000) COLLATE NOCASE, MultiShift2StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift2DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift2Status nvarchar(255) COLLATE NOCASE, MultiShift2DetailedStatus nvarchar(500) COLLATE NOCASE,
    MultiShiftId3 int, MultiShift3PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId3InTime nvarchar(50) COLLATE NOCASE, MultiShiftId3InDeviceId int, MultiShiftId3OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId3OutDeviceId int,
    MultiShiftId3Duration int DEFAULT 0, MultiShiftId3LateBy int DEFAULT 0, MultiShiftId3EarlyBy int DEFAULT 0, MultiShift3Remarks nvarchar(4000) COLLATE NOCASE, MultiShift3StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift3DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift3Status nvarchar(255) COLLATE NOCASE, MultiShift3DetailedStatus nvarchar(500) COLLATE NOCASE,
    MultiShiftId4 int, MultiShift4PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId4InTime nvarchar(50) COLLATE NOCASE, MultiShiftId4InDeviceId int, MultiShiftId4OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId4OutDeviceId int,
    MultiShiftId4Duration int DEFAULT 0, MultiShiftId4LateBy int DEFAULT 0, MultiShiftId4EarlyBy int DEFAULT 0, MultiShift4Remarks nvarchar(4000) COLLATE NOCASE, MultiShift4StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift4DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift4Status nvarchar(255) COLLATE NOCASE, MultiShift4DetailedStatus nvarchar(500) COLLATE NOCASE,
    MultiShiftId5 int, MultiShift5PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId5InTime nvarchar(50) COLLATE NOCASE, MultiShiftId5InDeviceId int, MultiShiftId5OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId5OutDeviceId int,
    MultiShiftId5Duration int DEFAULT 0, MultiShiftId5LateBy int DEFAULT 0, MultiShiftId5EarlyBy int DEFAULT 0, MultiShift5Remarks nvarchar(4000) COLLATE NOCASE, MultiShift5StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift5DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift5Status nvarchar(255) COLLATE NOCASE, MultiShift5DetailedStatus nvarchar(500) COLLATE NOCASE,
    MultiShiftId6 int, MultiShift6PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId6InTime nvarchar(50) COLLATE NOCASE, MultiShiftId6InDeviceId int, MultiShiftId6OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId6OutDeviceId int,
    MultiShiftId6Duration int DEFAULT 0, MultiShiftId6LateBy int DEFAULT 0, MultiShiftId6EarlyBy int DEFAULT 0, MultiShift6Remarks nvarchar(4000) COLLATE NOCASE, MultiShift6StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift6DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift6Status nvarchar(255) COLLATE NOCASE, MultiShift6DetailedStatus nvarchar(500) COLLATE NOCASE,
    MultiShiftId7 int, MultiShift7PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId7InTime nvarchar(50) COLLATE NOCASE, MultiShiftId7InDeviceId int, MultiShiftId7OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId7OutDeviceId int,
    MultiShiftId7Duration int DEFAULT 0, MultiShiftId7LateBy int DEFAULT 0, MultiShiftId7EarlyBy int DEFAULT 0, MultiShift7Remarks nvarchar(4000) COLLATE NOCASE, MultiShift7StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift7DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift7Status nvarchar(255) COLLATE NOCASE, MultiShift7DetailedStatus nvarchar(500) COLLATE NOCASE,
    MultiShiftId8 int, MultiShift8PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId8InTime nvarchar(50) COLLATE NOCASE, MultiShiftId8InDeviceId int, MultiShiftId8OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId8OutDeviceId int,
    MultiShiftId8Duration int DEFAULT 0, MultiShiftId8LateBy int DEFAULT 0, MultiShiftId8EarlyBy int DEFAULT 0, MultiShift8Remarks nvarchar(4000) COLLATE NOCASE, MultiShift8StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift8DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift8Status nvarchar(255) COLLATE NOCASE, MultiShift8DetailedStatus nvarchar(500) COLLATE NOCASE,
    MultiShiftId9 int, MultiShift9PunchRecords nvarchar(4000) COLLATE NOCASE, MultiShiftId9InTime nvarchar(50) COLLATE NOCASE, MultiShiftId9InDeviceId int, MultiShiftId9OutTime nvarchar(50) COLLATE NOCASE, MultiShiftId9OutDeviceId int,
    MultiShiftId9Duration int DEFAULT 0, MultiShiftId9LateBy int DEFAULT 0, MultiShiftId9EarlyBy int DEFAULT 0, MultiShift9Remarks nvarchar(4000) COLLATE NOCASE, MultiShift9StatusCode nvarchar(255) COLLATE NOCASE,
    MultiShift9DetailedStatusCode nvarchar(500) COLLATE NOCASE, MultiShift9Status nvarchar(255) COLLATE NOCASE, MultiShift9DetailedStatus nvarchar(500) COLLATE NOCASE,
    IsOnLeave int DEFAULT 0, LeaveTypeId int, LeaveType nvarchar(50) COLLATE NOCASE, LeaveDuration float, LeaveStatus float, LeaveRemarks nvarchar(4000) COLLATE NOCASE,
    IsonSpecialOff int DEFAULT 0, SpecialOffType nvarchar(255) COLLATE NOCASE, SpecialOffRemark nvarchar(4000) COLLATE NOCASE, SpecialOffDuration int,
    WeeklyOff int DEFAULT 0, Holiday int DEFAULT 0, IsOnRestrictedHoliday int DEFAULT 0, IsOnCompOff int DEFAULT 0,
    PunchRecords ntext COLLATE NOCASE, PunchDirections ntext COLLATE NOCASE, PunchDevicesName ntext COLLATE NOCASE, ReportPunchRecords nvarchar(4000) COLLATE NOCASE
);

-- Absent days whose loss of pay is reversed in a later payroll month, as an operator's sheet overrides them
-- (AttendanceLogDAL.OverrideEmployeeLOPReversalFromExcel), listed by the EmployeeLOPReversal grid and deleted by id.
CREATE TABLE EmployeeLOPReversalDetails (
    EmployeeLOPReversalId INTEGER PRIMARY KEY AUTOINCREMENT,
    AttendanceDate datetime,
    EmployeeId int,
    PayrollMonth datetime,
    UnitValue float,
    Status nvarchar(255) COLLATE NOCASE,
    LastupdatedOn datetime,
    LastUpdatedBy nvarchar(255) COLLATE NOCASE
);
