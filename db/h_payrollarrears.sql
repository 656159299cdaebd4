-- Payroll: the columns of arrears (and loss-of-pay reversals) and loan instalments the payroll run reads, and the
-- tables of the payslip's options, the audit log, the gratuity and leave encashment caps and the expense policies.

-- An arrear (PRoll_Arrear) pays the difference between the rate of ArrearRefMonth and what was earned
-- in each month from ArrearFromDate to ArrearToDate for the heads listed in SalaryHeadIds; with
-- IsOnDays it pays the rate for the employee's ArrearPayDays instead (a loss-of-pay reversal).
ALTER TABLE PRoll_Arrear ADD ArrearFromDate datetime;
ALTER TABLE PRoll_Arrear ADD ArrearToDate datetime;
ALTER TABLE PRoll_Arrear ADD ArrearRefMonth datetime;
ALTER TABLE PRoll_Arrear ADD SalaryHeadIds nvarchar(255);
ALTER TABLE PRoll_Arrear ADD IsOnDays bit;
ALTER TABLE proll_EmployeeArrear ADD ArrearPayDays decimal(18,2);
ALTER TABLE proll_EmployeeArrear ADD ArrearPartialMonth datetime;
-- A loan's monthly instalments (the loan transaction report and the run read these).
ALTER TABLE PRoll_EmployeeLoanPaymentDetails ADD EmployeeLoanId int;
ALTER TABLE PRoll_EmployeeLoanPaymentDetails ADD LoanRecoverMontYear datetime;
ALTER TABLE PRoll_EmployeeLoanPaymentDetails ADD LastModifiedDate datetime;

-- The payslip's hide/show switches (HideShowOptionManagement): one row, which the save updates; all off, as the
-- read gives when there is none.
CREATE TABLE PRoll_HideShowOption (
    AdditionalEarning bit,
    AdditionalDeduction bit,
    ArrearBreakups bit,
    Increment bit,
    SalaryRevisionHistory bit,
    HRABreakups bit,
    AllDefaultedHeads bit
);
INSERT INTO PRoll_HideShowOption (AdditionalEarning, AdditionalDeduction, ArrearBreakups, Increment, SalaryRevisionHistory, HRABreakups, AllDefaultedHeads) VALUES (0, 0, 0, 0, 0, 0, 0);

-- What the payroll screens added, changed and deleted (AuditLogManagement: additional earnings and deductions,
-- voluntary PF, employees); the EmployeeAuditLogs and AppChangeLog grids read it.
CREATE TABLE AuditLogDetails (
    AuditLogDetailsId INTEGER PRIMARY KEY AUTOINCREMENT,
    Entity nvarchar(255) COLLATE NOCASE,
    EntityValues nvarchar(4000) COLLATE NOCASE,
    EventDate datetime,
    ModifiedBy nvarchar(255) COLLATE NOCASE,
    ModifiedFromSystemIP nvarchar(255) COLLATE NOCASE,
    OperationName nvarchar(50) COLLATE NOCASE,
    EmpName nvarchar(255) COLLATE NOCASE,
    EmpCode nvarchar(255) COLLATE NOCASE,
    Command nvarchar(4000) COLLATE NOCASE
);

-- The exemption caps of leave encashment and gratuity (EmployeeGratuityDisbrusmentManagement
-- .GetGratuityLeaveMaxAmountDetails reads the year's row; none means no caps).
CREATE TABLE PRoll_GratuityLeaveMaxAmountDetails (
    FinancialYear int,
    MaxLeaveEncashmentExemptedAmount decimal(18,2),
    MaxGratuityExemptedAmount decimal(18,2)
);

-- Survey questions' rating scales: a scale one of them uses is not deleted (PerformenceSystemManagement.DeleteRatingScale).
CREATE TABLE HRMS_Question (
    RatingScaleId int
);

-- Expense policies and their limits per expense sub-category (ExpensePolicyManagement.GetExpensePolicy checks a
-- claim against them; GetExpenseSubCategoryList offers the policy's sub-categories; the employee selected-details
-- import and export give the policy by name).
CREATE TABLE PRoll_ExpensePolicy (
    ExpensePolicyId INTEGER PRIMARY KEY AUTOINCREMENT,
    ExpensePolicyName nvarchar(255) COLLATE NOCASE
);
CREATE TABLE ExpensePolicy_SubCategory (
    ExpensePolicyId int,
    ExpenseSubCategoryId int,
    PerMonthLimit decimal(18,2),
    PerInstanceLimit decimal(18,2)
);
