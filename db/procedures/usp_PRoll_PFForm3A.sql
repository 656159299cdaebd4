-- PF Form 3A: the PF wages and shares the payroll run stored for the listed employees (@EmployeeIds, ids separated by
-- commas), a row for each month of the financial year @TaxPayableYear (April to March).
SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, e.PFNo, e.UANNo, d.SalaryMonthYear,
       d.PFGrossAmount, d.PF_EmployeePFAmount, d.PFEmployeerPFAmount, d.PFEmployeerPensionFundAmount
FROM PRoll_ActualEmployeePF_ESI_PT_Deductions d
INNER JOIN Employees e ON e.EmployeeId = d.EmployeeId
WHERE ',' + @EmployeeIds + ',' LIKE '%,' + CAST(e.EmployeeId AS varchar) + ',%'
  AND YEAR(DATEADD(month, -3, d.SalaryMonthYear)) = CAST(@TaxPayableYear AS int)
ORDER BY e.EmployeeCode, d.SalaryMonthYear
