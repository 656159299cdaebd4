/*
 * Marks salary as stopped for a payroll month. It holds EmployeeIds as one string alongside single
 * EmployeeId, code and name fields, plus who last changed the entry and when.
 */
using System;

namespace TorroTec.Models
{
    public class StopEmployeeSalary
    {
        public DateTime PayrollMonth { get; set; }
        public string EmployeeIds { get; set; }
        public string LastModifiedBy { get; set; }
        public int EmployeeId { get; set; }
        public int StopEmployeeSalaryId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string formattedPayrollMonth { get; set; }
        public DateTime LastModifiedDate { get; set; }
    }
}
