/*
 * Plain data records for payroll and attendance, each holding only settable fields. They cover a
 * department's basic rates, an employee tied to a department on an attendance date, a shift
 * allowance rate by shift, department and day count, a DA slab with basic bounds for a payroll
 * month, and an employee's no-work dates.
 */
using System;
namespace TorroTec.Models
{
    public class DepartmentWiseBasicRate
    {
        public int DepartmentWiseBasicRateId { get; set; }
        public int DepartmentId { get; set; }
        public double OldEmployeeBasisRate { get; set; }
        public double NewEmployeeBasicRate { get; set; }
    }

    public class ReplacementDepartment
    {
        public int ReplacementDepartmentId { get; set; }
        public int DepartmentId { get; set; }
        public int EmployeeId { get; set; }
        public DateTime AttendanceDate { get; set; }
    }
    public class ShiftAllowanceRates
    {
        public int ShiftAllowanceRateId { get; set; }
        public int Days { get; set; }
        public int ShiftId { get; set; }
        public int DepartmentId { get; set; }
        public double ShiftAllowanceRate { get; set; }
    }

    /// <summary>
    /// BasicStart and BasicEnd bound a basic value alongside BasicMultiplication for one
    /// PayrollMonth. These amounts are decimal, while the other rate classes use double.
    /// </summary>
    public class DASlabsRates
    {
        public int DASlabRateId { get; set; }
        public decimal BasicMultiplication { get; set; }
        public decimal BasicStart { get; set; }
        public decimal BasicEnd { get; set; }
        public DateTime PayrollMonth { get; set; }
    }

    public class EmployeeNoWorkDates
    {
        public int EmployeeNoWorkDateId { get; set; }
        public int EmployeeId { get; set; }
        public DateTime AttendanceDate { get; set; }
    }
}
