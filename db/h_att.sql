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
