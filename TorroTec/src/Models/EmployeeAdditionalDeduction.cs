/*
 * Carries an additional deduction: name, id, amount, formula id, whether it is taxable and
 * included in FFS, a pay month or a from and to month, and both an EmployeeId and an EmployeeIds
 * string.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeAdditionalDeduction
    {
        public string AdditionalDeductionName { get; set; }
        public string EmployeeIds { get; set; }
        public DateTime PayMonth { get; set; }
        public short AdditionalDeductionId { get; set; }
        public bool IsTaxable { get; set; }
        public decimal Amount { get; set; }
        public bool IsIncludeInFFS { get; set; }
        public int FormulaId { get; set; }
        public DateTime FromMonth { get; set; }
        public DateTime ToMonth { get; set; }
        public short EmployeeId { get; set; }
        public int EmployeeAdditionalDeductionId { get; set; }
        /// <summary>
        /// These strings sit beside the DateTime months; nothing in this class fills them from
        /// those fields.
        /// </summary>
        public string FormattedPayMonth { get; set; }
        public string FormattedFromMonth { get; set; }
        public string FormattedToMonth { get; set; }
    }
}
