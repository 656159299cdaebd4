-- Voids the bank transfer @BankTransferId.
UPDATE PRoll_BankTransferDetails SET IsVoidTransfer = 1 WHERE BankTransferId = @BankTransferId
