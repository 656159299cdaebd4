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
