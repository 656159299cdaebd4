/*
 * Logs one payroll processing entry: the employee, the location, branch and department filters,
 * the payroll month, and who made the entry and when.
 */
using System;

namespace TorroTec.Models
{
    public class PayrollProcessLogs
    {
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string FilterLocation { get; set; }
        public string FilterBranch { get; set; }
        public string FilterDepartment { get; set; }
        public DateTime PayrollMonth { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
    }
}
