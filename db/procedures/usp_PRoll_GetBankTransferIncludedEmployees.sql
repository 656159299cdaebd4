-- The employees of @EmployeeIds (comma-separated) that the bank transfers of @PayrollMonth not voided include, with
-- their net earning of that month; only those with a net earning above 0 when @IsIncludeGreaterThanZeroEmployee is 1.
SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.BankAccountNumber, Employees.IFSCCode, PRoll_EmployeeNetEarnings.NetEarning
FROM Employees INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId
WHERE PRoll_EmployeeNetEarnings.PayrollMonth = @PayrollMonth
    AND ',' + @EmployeeIds + ',' LIKE '%,' + CAST(Employees.EmployeeId AS varchar(10)) + ',%'
    AND EXISTS (SELECT BankTransferId FROM PRoll_BankTransferDetails WHERE PRoll_BankTransferDetails.PayrollMonth = @PayrollMonth AND PRoll_BankTransferDetails.IsVoidTransfer = 0
        AND ',' + PRoll_BankTransferDetails.EmployeeIds + ',' LIKE '%,' + CAST(Employees.EmployeeId AS varchar(10)) + ',%')
    AND (@IsIncludeGreaterThanZeroEmployee = 0 OR PRoll_EmployeeNetEarnings.NetEarning > 0)
ORDER BY Employees.EmployeeCode
