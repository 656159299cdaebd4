-- ESI Form 6 (return of contributions): per employee of @EmployeeIds (comma-separated ids), the contribution period's
-- days paid, ESI wages and both contributions; @Period 1 is April to September of @Year, 2 October @Year to March @Year+1.
SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.ESINo,
    SUM(PRoll_EmployeeActualPresentDays.SalaryPayDays) AS PayDays,
    SUM(PRoll_ActualEmployeePF_ESI_PT_Deductions.ESIGrossAmount) AS ESIGrossAmount,
    SUM(PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeESIAmount) AS EmployeeESIContri,
    SUM(PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployerESIAmount) AS EmployerESIContri
FROM PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId
    LEFT JOIN PRoll_EmployeeActualPresentDays ON PRoll_EmployeeActualPresentDays.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId
        AND PRoll_EmployeeActualPresentDays.SalaryMonthYear = PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear
WHERE ',' + @EmployeeIds + ',' LIKE '%,' + CAST(Employees.EmployeeId AS varchar(20)) + ',%'
    AND YEAR(PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear) * 12 + MONTH(PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear)
        BETWEEN @Year * 12 + 4 + (@Period - 1) * 6 AND @Year * 12 + 9 + (@Period - 1) * 6
GROUP BY Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.ESINo
ORDER BY Employees.EmployeeCode
