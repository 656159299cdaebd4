-- Self-service portal, payroll requests: expense advances against an approved trip and the receipts submitted
-- against them (AdvanceExpenseClaimDetailsController, EmployeeAdvanceExpenseClaimManagement). Columns as the
-- upgrade step in LoginDAL.SchemaUpgrades.cs creates them, with the ones the portal reads and writes since.

CREATE TABLE PRoll_EmployeeExpenseAdvance (
    EmployeeExpenseAdvanceId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    EmployeeTravelRequestID int,
    AdvanceType nvarchar(50),
    Amount decimal(10,0),
    ModeOfPayment nvarchar(50),
    PayrollMonth datetime,
    AppliedOn datetime,
    IsApproved int DEFAULT 0,
    ApprovedBy nvarchar(50),
    ApprovedOn datetime,
    EmployeeRemarks nvarchar(500),
    ManagerRemarks nvarchar(500),
    EmployeeClaimStatus nvarchar(50),
    PendingReceiptAmount decimal(10,0),
    RecoveredBalanceAmount decimal(10,0),
    RecoveredBalanceAmountOn datetime,
    BalanceRecoveredPayrollMonth datetime,
    LastModifiedBy_EmployeeId nvarchar(50)
);

CREATE TABLE PRoll_EmployeeExpenseAdvanceReceipt (
    EmployeeExpenseAdvanceReceiptId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeExpenseAdvanceId int,
    EmployeeId int,
    Amount decimal(10,0),
    InvoiceDate datetime,
    AttchedFileName nvarchar(255),
    EmployeeRemarks nvarchar(500),
    AppliedOn datetime,
    IsApproved int DEFAULT 0,
    ApproveOrDeclinedBy nvarchar(100),
    ApprovedOrDeclineOn datetime,
    ManagerRemarks nvarchar(500),
    ReceiptClaimStatus nvarchar(50),
    LastModifiedBy_EmployeeId nvarchar(50)
);

-- Columns the portal's requests read and write in tables of the payroll (h_payroll.sql holds the tables with the
-- columns the payroll engine names, and the ids that number the request rows).

-- Salary advances (SalaryAdvanceController, EmployeeAdvanceManagement): the application and its approval.
ALTER TABLE PRoll_EmployeeAdvance ADD AppliedOn datetime;
ALTER TABLE PRoll_EmployeeAdvance ADD ApprovalStatus nvarchar(50);
ALTER TABLE PRoll_EmployeeAdvance ADD IsApproved int DEFAULT 0;
ALTER TABLE PRoll_EmployeeAdvance ADD ApprovedBy nvarchar(100);
ALTER TABLE PRoll_EmployeeAdvance ADD ApprovedOn datetime;
ALTER TABLE PRoll_EmployeeAdvance ADD ManagerRemarks nvarchar(500);
-- The instalments written when an advance is finally approved.
ALTER TABLE PRoll_EmployeeAdvancePaymentDetails ADD EmployeeAdvanceId int;
ALTER TABLE PRoll_EmployeeAdvancePaymentDetails ADD LastModifiedDate datetime;

-- Expense claims (ExpenseClaimDetailsController, EmployeeExpenseClaimManagement): the bill, its details by
-- expense kind, and the manager's and the administrator's decisions.
ALTER TABLE PRoll_EmployeeExpenseClaim ADD InvoiceNumber nvarchar(100);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD InvoiceDate datetime;
ALTER TABLE PRoll_EmployeeExpenseClaim ADD EmployeeTravelRequestID int;
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ExpenseCategoryId int;
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ApprovedBy nvarchar(100);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ApprovedOn datetime;
ALTER TABLE PRoll_EmployeeExpenseClaim ADD EmployeeRemarks nvarchar(500);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ManagerRemarks nvarchar(500);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD FileName nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD IsPaid int DEFAULT 0;
ALTER TABLE PRoll_EmployeeExpenseClaim ADD SubmissionDate datetime;
ALTER TABLE PRoll_EmployeeExpenseClaim ADD AdminModifiedDate datetime;
ALTER TABLE PRoll_EmployeeExpenseClaim ADD AdminRemarks nvarchar(500);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD EmployeeAmount decimal(18,2);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ManagerAmount decimal(18,2);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD EmployeeClaimStatus nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ExpenseDetailsDescription nvarchar(500);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD MerchantName nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD DepartureDateTime nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD DepartureFrom nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ArrivalTo nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD PNRNumber nvarchar(100);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD RepairItems nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD TypeOfFuel nvarchar(100);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ConsuptionType nvarchar(100);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD FuelDistance_volume nvarchar(100);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ParkingLocation nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD FromTime nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ToTime nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD HotelName nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD CheckInDate nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD CheckOutDate nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD City nvarchar(100);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ConferenceName nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ConferenceOrganizer nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ConferenceDate nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD RestaurantOrEateryName nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD GasProvider nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD Quantity nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD ElecticityBoard nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD UnitConsumed nvarchar(50);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD NetworkProvider nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD NetworkPackage nvarchar(255);
ALTER TABLE PRoll_EmployeeExpenseClaim ADD DataConsumedInGB nvarchar(50);

-- Flexible-benefit bills (FBPEmployeeProfSubmissionDetailsController): the invoice copy and who submitted it.
ALTER TABLE PRoll_FBPEmployeeProfSubmissionDetails ADD AttchedFileName nvarchar(255);
ALTER TABLE PRoll_FBPEmployeeProfSubmissionDetails ADD LastModifiedBy nvarchar(100);
ALTER TABLE PRoll_FBPEmployeeProfSubmissionDetails ADD LastModifiedDate datetime;
ALTER TABLE PRoll_FBPEmployeeProfSubmissionDetails ADD Remarks nvarchar(500);

-- Travel requests: the manager who decided.
ALTER TABLE Proll_EmployeeTravelRequest ADD ApprovedBy nvarchar(100);

-- The employee's declarations of other income and house property for a financial year
-- (EmployeeTDSExemptionController, EmployeeOtherIncomeManagement; the IT statement reads them back).
ALTER TABLE PRoll_EmployeeOtherIncome ADD OtherIncome1Name nvarchar(255);
ALTER TABLE PRoll_EmployeeOtherIncome ADD OtherIncome2Name nvarchar(255);
ALTER TABLE PRoll_EmployeeOtherIncome ADD IncomeFromHouseProperty decimal(18,2);
ALTER TABLE PRoll_EmployeeOtherIncome ADD InterestOnHousingLoan decimal(18,2);
ALTER TABLE PRoll_EmployeeLetOutHouseProperty ADD Address nvarchar(500);
ALTER TABLE PRoll_EmployeeLetOutHouseProperty ADD GrossAnnualValue decimal(18,2);
ALTER TABLE PRoll_EmployeeLetOutHouseProperty ADD IsLetOut bit;
ALTER TABLE PRoll_EmployeeLetOutHouseProperty ADD MuncipalTaxPaid decimal(18,2);
ALTER TABLE PRoll_EmployeeLetOutHouseProperty ADD LetOutInterest decimal(18,2);
ALTER TABLE PRoll_EmployeeLetOutHouseProperty ADD NetAnnualValue decimal(18,2);
ALTER TABLE PRoll_EmployeeLetOutHouseProperty ADD IncomeFromHP decimal(18,2);
ALTER TABLE PRoll_EmployeeLetOutHouseProperty ADD RepairMaintainceCharge decimal(18,2);
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD IsLoanSanctionBefore2016 bit;
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD PropertyAddress nvarchar(500);
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD LoanSanctionAmount decimal(18,2);
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD InterestPaidDuringYearJointApplicant decimal(18,2);
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD PropertyValueAmount decimal(18,2);
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD EightyEEExemptedAmount decimal(18,2);
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD ConstructionCompletionDate datetime;
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD PosessionDate datetime;
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD IsJointLoan bit;
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD ContributionPer decimal(18,2);
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD JointOwnerName nvarchar(255);
ALTER TABLE PRoll_EmployeeSelfOccupiedHouseProperty ADD JointOwnerRelationShip nvarchar(100);

-- Expense kinds: the category a kind belongs to (the claim form lists the kinds of one category) and whether the
-- kind is one the program raises itself (its claim number is then the claim's own id).
ALTER TABLE PRoll_ExpenseSubCategory ADD ExpenseCategoryId int;
ALTER TABLE PRoll_ExpenseSubCategory ADD IsSystemGenerated bit DEFAULT 0;
