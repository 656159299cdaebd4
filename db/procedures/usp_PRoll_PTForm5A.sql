-- PT Form 5A: the employees of @EmployeeIds (comma-separated ids) in company @CompanyId with their PT wages and PT
-- deducted in the month @SalaryMonthYear.
SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear,
    PRoll_ActualEmployeePF_ESI_PT_Deductions.PTGrossAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTAmount
FROM PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId
WHERE ',' + @EmployeeIds + ',' LIKE '%,' + CAST(Employees.EmployeeId AS varchar(20)) + ',%'
    AND Employees.CompanyId = @CompanyId
    AND PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear = @SalaryMonthYear
ORDER BY Employees.EmployeeCode
