-- The bank transfers of the payroll month @PayrollMonth.
SELECT * FROM PRoll_BankTransferDetails WHERE PayrollMonth = @PayrollMonth ORDER BY BankTransferId
