-- The employees' tracked locations, which the mobile app's tracking sends (outside this program) and the portal's
-- MyTeamLocation pages read (SettingsDAL.GetLiveEmployeeLocation, GetTodaysRoutesEmployeeLocation*) through
-- DatabaseGlobal.MultiDomainConnectionString, the portal's "MultiDomain" connection string in Web.config.
-- APIAccountName is the account (Session "DBName"; empty on a single installation). _bck holds older rows.
CREATE TABLE EmployeeWatchGeoLocation (
    EmployeeWatchGeoLocationId int IDENTITY(1,1) PRIMARY KEY,
    APIAccountName nvarchar(100) DEFAULT '',
    EmployeeId int,
    Lattitude float,
    Longitude float,
    Speed float DEFAULT 0,
    ActivityType nvarchar(50),
    IsBatteryCharging int DEFAULT 0,
    BatteryLevel nvarchar(20),
    is_moving int DEFAULT 0,
    ActionEvent nvarchar(50),
    odometer nvarchar(50),
    CaptureTimeStamp datetime,
    LastUpdatedOn datetime
);
CREATE TABLE EmployeeWatchGeoLocation_bck (
    EmployeeWatchGeoLocationId int,
    APIAccountName nvarchar(100) DEFAULT '',
    EmployeeId int,
    Lattitude float,
    Longitude float,
    Speed float DEFAULT 0,
    ActivityType nvarchar(50),
    IsBatteryCharging int DEFAULT 0,
    BatteryLevel nvarchar(20),
    is_moving int DEFAULT 0,
    ActionEvent nvarchar(50),
    odometer nvarchar(50),
    CaptureTimeStamp datetime,
    LastUpdatedOn datetime
);

-- Distances between two addresses the program has already looked up (EmployeeDAL.Add_EmployeeTempLocation,
-- GetDistance), so a route is not asked for twice.
CREATE TABLE EmployeeTempLocation (
    EmployeeTempLocationId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    UpdateDate datetime,
    Distance float,
    Duration nvarchar(50),
    originAddress nvarchar(500) COLLATE NOCASE,
    destinationAddress nvarchar(500) COLLATE NOCASE
);

-- The screen captures the desktop agent takes of a working employee (outside this program), and the minutes of each
-- day without a capture, which EmployeeDAL.UpdateEmployeeIdealTimeByEmpIdDate works out from them and
-- GetEmployeeIdealTimeList lists.
CREATE TABLE EmployeeCaptureScreenShot (
    EmployeeId int,
    CreatedOn datetime
);
CREATE TABLE CaptureScreenHibernateTime (
    EmployeeId int,
    AttendanceDate datetime,
    HiberNateTime int DEFAULT 0
);

-- The multi-domain database's register of the cloud accounts (domains), their dealers and payments, and the devices
-- of each account (SettingsDAL UpdateDomainLastLogin, GetLastLoginByDomainName, GetDomainRegisteredMailId,
-- GetDealerDetailsByDomainName, GetPaymentLogId, GetNextPaymentLogId, AddEditPaymentLogs; HCloudDeviceDAL). A new
-- database registers none of them: no account, dealer or payment is here.
CREATE TABLE DomainDetails (
    DomainName nvarchar(200) COLLATE NOCASE,
    OfficialEMail nvarchar(200),
    DealerCode nvarchar(50) COLLATE NOCASE,
    LastLogin datetime
);
CREATE TABLE Dealers (
    DealerCode nvarchar(50) COLLATE NOCASE,
    DealerName nvarchar(200),
    DealerEMail nvarchar(200),
    DealerMobileNumber nvarchar(50)
);
CREATE TABLE PaymentLogs (
    PaymentLogId int,
    razorpay_order_id nvarchar(100) COLLATE NOCASE
);
CREATE TABLE CloudDevices (
    SerialNumber nvarchar(100) COLLATE NOCASE,
    DeviceId int,
    CustomerName nvarchar(200),
    DeviceDirection nvarchar(100),
    LastPing datetime
);
