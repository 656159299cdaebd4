/*
 * Carries an additional earning for employees: name, id, amount, formula id, employee id, code and
 * name, an EmployeeIds string, a pay month or a from and to month, and string forms of those three
 * months.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeAdditionalEarning
    {
        public string EmployeeIds { get; set; }
        public DateTime PayMonth { get; set; }
        public short AdditionalEarningId { get; set; }
        public decimal Amount { get; set; }
        public int FormulaId { get; set; }
        public DateTime FromMonth { get; set; }
        public DateTime ToMonth { get; set; }
        public int EmployeeId { get; set; }
        public int EmployeeAdditionalEarningId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeCode { get; set; }
        public string FormattedPayMonth { get; set; }
        public string FormattedFromMonth { get; set; }
        public string FormattedToMonth { get; set; }
        public string AdditionalEarningName { get; set; }
    }
}
