-- Leave encashment requests an employee sends the reporting manager (the mail's approve/decline links name the
-- request by its id; the attendance grid and the monthly report read the approved ones).
CREATE TABLE EmpLeaveEncashRequest (
    EmpLeaveEncashRequestId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    LeaveTypeId int,
    LeaveYear int,
    LeaveEncash float,
    EmployeeRemarks nvarchar(500),
    ManagerRemarks nvarchar(500),
    ApplicationStatus nvarchar(50),
    AppliedDate datetime,
    ApprovedDeclineDate datetime
);
