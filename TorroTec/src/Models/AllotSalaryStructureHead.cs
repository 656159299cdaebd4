/*
 * Carries a salary month and its gross, with the salary head ids and their amounts each held as a
 * string.
 */
using System;

namespace TorroTec.Models
{
    public class AllotSalaryStructureHead
    {
        public DateTime SalaryMonth { get; set; }
        public decimal Gross { get; set; }
        public string SalaryHeadAmounts { get; set; }
        public string SalaryHeadIds { get; set; }
    }
}
