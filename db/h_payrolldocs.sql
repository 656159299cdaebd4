-- Payroll: the leave column the full and final settlement reads, and the employee records the payroll screens keep
-- (documents, visas, passports, KYC document numbers) with the asset type master.

-- Leave types whose balance is paid out at the final settlement.
ALTER TABLE LeaveTypes ADD IsLeaveEncashment bit;

-- Employee documents (EmployeeDAL.AddEditDocument adds one, finding it again by its upload time; DeleteDocument
-- removes it; the EmployeeDocuments grid lists them): the fields of EmployeeDocumentApi.
CREATE TABLE EmployeeDocuments (
    EmployeeDocumentId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    DocumentTitle nvarchar(255) COLLATE NOCASE,
    FileName nvarchar(500) COLLATE NOCASE,
    Extension nvarchar(50) COLLATE NOCASE,
    UploadedDate datetime,
    LastModifiedBy nvarchar(255) COLLATE NOCASE
);

-- An employee's visas and passports (EmployeeVisaManagement, EmployeePassportManagement); VisaCopy and PassportCopy
-- hold the scanned copy's file name.
CREATE TABLE EmployeeVisa (
    EmployeeVisaId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    Name nvarchar(255) COLLATE NOCASE,
    Country nvarchar(255) COLLATE NOCASE,
    IssueDate datetime,
    ValidTill datetime,
    VisaType nvarchar(255) COLLATE NOCASE,
    VisaNumber nvarchar(255) COLLATE NOCASE,
    VisaCopy nvarchar(500) COLLATE NOCASE
);
CREATE TABLE EmployeePassport (
    EmployeePassportId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    Name nvarchar(255) COLLATE NOCASE,
    SurName nvarchar(255) COLLATE NOCASE,
    MiddleName nvarchar(255) COLLATE NOCASE,
    GivenName nvarchar(255) COLLATE NOCASE,
    Address1 nvarchar(500) COLLATE NOCASE,
    Address2 nvarchar(500) COLLATE NOCASE,
    Address3 nvarchar(500) COLLATE NOCASE,
    CurrentlyWith nvarchar(255) COLLATE NOCASE,
    Country nvarchar(255) COLLATE NOCASE,
    PassportNo nvarchar(255) COLLATE NOCASE,
    PassportType nvarchar(255) COLLATE NOCASE,
    IssuePlace nvarchar(255) COLLATE NOCASE,
    IssueCity nvarchar(255) COLLATE NOCASE,
    PassportCopy nvarchar(500) COLLATE NOCASE,
    IssueDate datetime,
    ValidTill datetime
);

-- An employee's KYC document numbers, one row per document type (EmployeeKYCDocumentDetailsManagement).
CREATE TABLE PRoll_EmployeeKYCDocumentDetails (
    EmployeePFKYCDetailsId INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeId int,
    DocumentTypeId int,
    DocumentNumber nvarchar(255) COLLATE NOCASE
);

-- The asset type master (AssetTypeManagement).
CREATE TABLE PRoll_AssetType (
    AssetTypeId INTEGER PRIMARY KEY AUTOINCREMENT,
    AssetGroupId smallint,
    AssetTypeName nvarchar(255) COLLATE NOCASE,
    Remarks nvarchar(1000) COLLATE NOCASE
);
