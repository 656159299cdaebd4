-- Self-service portal: the settings the employee sign-in and the home page read (LoginController, MainPage).

-- The product's licensed parts, written from the licence key when the key is checked (LoginDAL.CheckLicenseKey,
-- LicenseDAL). The portal's employee sign-in needs IsUseSmartAttendanceWithESS (or MasterSettings.EDDetails).
-- A new installation has no key, so nothing is licensed.
CREATE TABLE SmartProductType (
    IsUseSmartAttendanceWithESS int DEFAULT 0,
    IsUseSmartAttendance int DEFAULT 0,
    IsUseSmartPushServer int DEFAULT 0,
    IsEnterpriseLicense int DEFAULT 0
);
INSERT INTO SmartProductType DEFAULT VALUES;

-- The portal's options, switched on and off by ScreenName on the ESS option settings page (ModuleName groups
-- them for the cloud subscriptions). An option that is not switched on counts as off.
CREATE TABLE VisibleInvisibleOpESS (
    VisibleInvisibleOpESSId int IDENTITY(1,1) PRIMARY KEY,
    ScreenName nvarchar(255),
    IsVisible int DEFAULT 0,
    isVisibleMobile int DEFAULT 0,
    ModuleName nvarchar(100)
);
INSERT INTO VisibleInvisibleOpESS (ScreenName, IsVisible) VALUES ('IsShowPeersEmployeeLeaves', 0);
INSERT INTO VisibleInvisibleOpESS (ScreenName, IsVisible) VALUES ('SendMailAllReportingManager', 0);
INSERT INTO VisibleInvisibleOpESS (ScreenName, IsVisible) VALUES ('HideNotifier', 0);
INSERT INTO VisibleInvisibleOpESS (ScreenName, IsVisible) VALUES ('HideOutdoorType', 0);
INSERT INTO VisibleInvisibleOpESS (ScreenName, IsVisible) VALUES ('UploadLeaveDocument', 0);

-- Each change of a login password (UserId: the system user's or, from the portal, the employee's id); under the
-- strong password policy a password older than MasterSettings.PasswordAge days must be changed at sign-in.
CREATE TABLE SystemUserPasswordHistory (
    SystemUserPasswordHistoryId int IDENTITY(1,1) PRIMARY KEY,
    UserId int,
    OldPassword nvarchar(255),
    NewPassword nvarchar(255),
    LastModifiedDate datetime
);
