-- Report and export pages (monthly attendance, canteen, employee details, employee export, parallel export of
-- punches): the tables and columns their DAL calls read that schema.sql and the other files do not have.
-- SQLite syntax, run by db/create.sh after schema.sql.

-- Employee export: leave the RFID card number out of the file (off by default).
ALTER TABLE MasterSettings ADD IsNotExportRFID int DEFAULT 0;

-- Employee details report (vw_Employees_Report) lists the passport number.
ALTER TABLE Employees ADD PassportNumber nvarchar(50) COLLATE NOCASE;

-- The leave balance queries (EmployeeLeaveEntryDAL) name the key of EmployeesLeavesBalance EmployeeLeaveBalanceId.
ALTER TABLE EmployeesLeavesBalance RENAME COLUMN EmployeesLeavesBalanceId TO EmployeeLeaveBalanceId;

-- Canteen reports (WorkCodeReportCount, vw_CanteenTimings): the menu, each with the work code its canteen
-- terminal records and the employee's and employer's share of its price, and the meal times it is served in.
CREATE TABLE CanteenMenu (
    CanteenMenuId INTEGER PRIMARY KEY AUTOINCREMENT,
    CanteenMenuCode nvarchar(50) COLLATE NOCASE,
    CanteenMenuName nvarchar(255) COLLATE NOCASE,
    WorkCode nvarchar(10) COLLATE NOCASE,
    EmpContri decimal(18,2),
    EmprContri decimal(18,2),
    RecordStatus int DEFAULT 1
);
CREATE TABLE CanteenTimings (
    CanteenTimingId INTEGER PRIMARY KEY AUTOINCREMENT,
    CanteenTimingName nvarchar(255) COLLATE NOCASE,
    CanteenTimingShortName nvarchar(50) COLLATE NOCASE,
    BeginTime nvarchar(10) COLLATE NOCASE,
    EndTime nvarchar(10) COLLATE NOCASE,
    CanteenMenuId int,
    StatusId int DEFAULT 1
);

-- Monthly attendance report: tick "Recalculate attendance" on opening the page, and show leave encashment in the
-- summary report (both off by default).
ALTER TABLE MasterSettings ADD IsKeepCheckRecalculation int DEFAULT 0;
ALTER TABLE MasterSettings ADD IsShowLeaveEncashSumryReport int DEFAULT 0;

-- Recalculation from the report: attendance months are locked per company when this is on (off by default).
ALTER TABLE MasterSettings ADD IsAttLockByCompany int DEFAULT 0;

-- Monthly attendance report: count worked weekly offs and holidays (WOP/HOP) in the pay days of the category.
ALTER TABLE Categories ADD IsShow_WOP_HOPInPayDays int DEFAULT 0;

-- The monthly attendance report joins each company to its zone: the default company sits in a 'None' zone.
INSERT INTO Zones (ZoneId, ZoneName, ZoneCode) VALUES (1, 'None', 'None');
UPDATE Companies SET ZoneId = 1 WHERE CompanyId = 1 AND ZoneId IS NULL;

-- Attendance read across months (vw_AttCalculation_AttendanceLogs) starts with the AttendanceLogs table itself: the
-- actual-hours columns the program adds to each month's table.
ALTER TABLE AttendanceLogs ADD ActualHourInTime varchar(50);
ALTER TABLE AttendanceLogs ADD ActualHourOutTime varchar(50);
ALTER TABLE AttendanceLogs ADD ActualHourWorked varchar(50);
