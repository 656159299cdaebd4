-- PF Form 5: the listed employees (@EmployeeIds, ids separated by commas) who joined the PF in the month of @SalaryMonth.
SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, e.PFNo, e.UANNo,
       CASE WHEN e.Gender = 'Male' THEN e.FatherName ELSE e.HusbandName END AS FatherHusbandName,
       e.DOB, e.Gender, e.DateOfJoiningPF
FROM Employees e
WHERE ',' + @EmployeeIds + ',' LIKE '%,' + CAST(e.EmployeeId AS varchar) + ',%'
  AND YEAR(e.DateOfJoiningPF) = YEAR(@SalaryMonth) AND MONTH(e.DateOfJoiningPF) = MONTH(@SalaryMonth)
ORDER BY e.EmployeeCode
