-- PF Form 10: the listed employees (@EmployeeIds, ids separated by commas) who left the PF in the month of @SalaryMonth.
SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, e.PFNo, e.UANNo,
       CASE WHEN e.Gender = 'Male' THEN e.FatherName ELSE e.HusbandName END AS FatherHusbandName,
       e.DateOfExitPF, e.ReasonForLeaving
FROM Employees e
WHERE ',' + @EmployeeIds + ',' LIKE '%,' + CAST(e.EmployeeId AS varchar) + ',%'
  AND YEAR(e.DateOfExitPF) = YEAR(@SalaryMonth) AND MONTH(e.DateOfExitPF) = MONTH(@SalaryMonth)
ORDER BY e.EmployeeCode
