using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Department-wise day rates (Proll_DeptWiseSalaryHeadRate) and the department an employee
    /// worked in on a day (Proll_EmpDeptWorkedDayWise).
    /// </summary>
    public class DeptWiseSalaryHeadRateManagement : DatabaseGlobal
    {
        /// <summary>
        /// The department the employee worked in on the date, as entered day-wise; when no entry
        /// exists for that day, the employee's own department.
        /// </summary>
        public int GetDepartmentWorkedDepartmentId(string EmployeeId, string AttendanceDate)
        {
            int iEmployeeId;
            int.TryParse(EmployeeId, out iEmployeeId);
            DateTime dtAttendanceDate = Convert.ToDateTime(AttendanceDate);

            string Query = "SELECT top 1 DepartmentId FROM Proll_EmpDeptWorkedDayWise WHERE EmployeeId=@p0 AND AttendanceDate=@p1 ORDER BY IsOverride DESC, EmpDeptWorkedDayWiseId DESC";
            int DepartmentId = SmartOfficePayroll_ExecuteScalarIntWithParameters(Query, "", iEmployeeId, dtAttendanceDate);
            if (DepartmentId == 0)
            {
                Query = "SELECT DepartmentId FROM Employees WHERE EmployeeId=@p0";
                DepartmentId = SmartOfficePayroll_ExecuteScalarIntWithParameters(Query, "", iEmployeeId);
            }
            return DepartmentId;
        }
    }
}
