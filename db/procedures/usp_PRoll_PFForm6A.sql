-- PF Form 6A: the year's totals of the PF wages and shares the payroll run stored for the listed employees
-- (@EmployeeIds, ids separated by commas) in the financial year @TaxCalculationYear (April to March).
SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, e.PFNo, e.UANNo,
       SUM(d.PFGrossAmount) AS PFGrossAmount, SUM(d.PF_EmployeePFAmount) AS PF_EmployeePFAmount,
       SUM(d.PFEmployeerPFAmount) AS PFEmployeerPFAmount, SUM(d.PFEmployeerPensionFundAmount) AS PFEmployeerPensionFundAmount
FROM PRoll_ActualEmployeePF_ESI_PT_Deductions d
INNER JOIN Employees e ON e.EmployeeId = d.EmployeeId
WHERE ',' + @EmployeeIds + ',' LIKE '%,' + CAST(e.EmployeeId AS varchar) + ',%'
  AND YEAR(DATEADD(month, -3, d.SalaryMonthYear)) = CAST(@TaxCalculationYear AS int)
GROUP BY e.EmployeeId, e.EmployeeCode, e.EmployeeName, e.PFNo, e.UANNo
ORDER BY e.EmployeeCode
