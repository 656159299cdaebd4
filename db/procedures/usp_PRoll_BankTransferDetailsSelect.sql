-- The bank transfer @BankTransferId.
SELECT * FROM PRoll_BankTransferDetails WHERE BankTransferId = @BankTransferId
