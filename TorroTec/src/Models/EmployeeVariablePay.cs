/*
 * Records whether a variable pay head was paid to an employee in a given pay month, with names for
 * display.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeVariablePay
    {
        public int EmployeeVariablePayId { get; set; }
        /// <summary>
        /// The string EmployeeIds sits beside the single EmployeeId; nothing here keeps the two
        /// consistent.
        /// </summary>
        public string EmployeeIds { get; set; }
        public int EmployeeId { get; set; }
        public int VariableHeadId { get; set; }
        public bool IsPaid { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public DateTime PayMonth { get; set; }

        public string SalaryHeadName { get; set; }
        public string SalaryStructureName { get; set; }
    }
}
