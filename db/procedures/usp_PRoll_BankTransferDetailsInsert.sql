-- A bank transfer of a payroll month: @PayrollMonth, @DebitAccountNumber, @FileNameStart, @ValueDate, @Naration,
-- @TotalEmployeesIncluded, @NetEarning, @EmployeeIds (comma-separated), @IsVoidTransfer.
INSERT INTO PRoll_BankTransferDetails (DebitAccountNumber, EmployeeIds, FileNameStart, IsVoidTransfer, Naration, NetEarning, PayrollMonth, TotalEmployeesIncluded, ValueDate)
VALUES (@DebitAccountNumber, @EmployeeIds, @FileNameStart, @IsVoidTransfer, @Naration, @NetEarning, @PayrollMonth, @TotalEmployeesIncluded, @ValueDate)
