/*
 * Holds a gross and CTC amount that take effect from FromDate for an employee, plus display
 * fields: code, name, company, category and department short names, designation and status.
 * EmployeeId holds one id and EmployeeIds holds a string.
 */
using System;
namespace TorroTec.Models
{
    public class SalaryincreaseinDay
    {

        public int EmployeeId { get; set; }
        public string EmployeeIds { get; set; }
        public int SalaryInncDayId { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal CTCAmount { get; set; }
        public DateTime FromDate { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string CompanySName { get; set; }
        public string CategorySName { get; set; }
        public string DepartmentSName { get; set; }
        public string Designation { get; set; }
        public string Status { get; set; }

    }
}
