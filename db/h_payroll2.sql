-- Payroll, second part (income tax, settlement, daily wages, registers): columns the full and final settlement reads.
-- Leave types whose balance is paid out at the final settlement.
ALTER TABLE LeaveTypes ADD IsLeaveEncashment bit;
