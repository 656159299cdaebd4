-- Payroll, third part (arrears and LOP reversal, incentives, loans): columns the payroll run reads.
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
