/*
 * Links an employee and payroll month to a Form 24Q challan id, which is held as a string.
 */
using System;

namespace TorroTec.Models
{
    public class Form24QEmployeeChallan
    {
        public string Form24QChallanDetailsId { get; set; }
        public int EmployeeId { get; set; }
        public DateTime PayrollMonth { get; set; }
    }
}
