-- PT Form 5: for company @CompanyId, each month of the financial year @TaxPayableYear (April to March) with the number
-- of employees of @EmployeeIds (comma-separated ids) paid, their PT wages and the PT deducted.
SELECT PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear, COUNT(*) AS TotalEmployeeCount,
    SUM(PRoll_ActualEmployeePF_ESI_PT_Deductions.PTGrossAmount) AS TotalPTGross,
    SUM(PRoll_ActualEmployeePF_ESI_PT_Deductions.PTAmount) AS TotalPT
FROM PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId
WHERE ',' + @EmployeeIds + ',' LIKE '%,' + CAST(Employees.EmployeeId AS varchar(20)) + ',%'
    AND Employees.CompanyId = @CompanyId
    AND YEAR(PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear) * 12 + MONTH(PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear)
        BETWEEN @TaxPayableYear * 12 + 4 AND @TaxPayableYear * 12 + 15
GROUP BY PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear
ORDER BY PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear
