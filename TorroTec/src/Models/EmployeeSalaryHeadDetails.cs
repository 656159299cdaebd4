/*
 * Lists one employee against a salary head description, with the employee's code, name,
 * designation and department name.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeSalaryHeadDetails
    {
        public string SalaryHeadDescription { get; set; }
        public string DepartmentFName { get; set; }
        public string EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string Designation { get; set; }
    }
}
