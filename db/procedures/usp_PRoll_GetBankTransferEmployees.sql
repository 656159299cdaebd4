-- The employees of @EmployeeIds (comma-separated) paid by bank transfer, with their net earning of @PayrollMonth.
SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.BankAccountNumber, Employees.IFSCCode, PRoll_EmployeeNetEarnings.NetEarning
FROM Employees INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId
WHERE PRoll_EmployeeNetEarnings.PayrollMonth = @PayrollMonth AND Employees.ModeOfPayment = 'BankTransfer'
    AND ',' + @EmployeeIds + ',' LIKE '%,' + CAST(Employees.EmployeeId AS varchar(10)) + ',%'
ORDER BY Employees.EmployeeCode
