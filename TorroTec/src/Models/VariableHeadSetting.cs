/*
 * Sets, per salary head and structure, a window from CalculateFromMonth to CalculateToMonth, the
 * PayMonth, a MaxAmount cap and an optional minimum-working-days rule, plus copies of the head and
 * structure names.
 */
using System;

namespace TorroTec.Models
{
    public class VariableHeadSetting
    {
        public int VariableHeadId { get; set; }
        public int SalaryHeadId { get; set; }
        public int SalaryStructureId { get; set; }
        public DateTime CalculateFromMonth { get; set; }
        public DateTime CalculateToMonth { get; set; }
        public DateTime PayMonth { get; set; }
        public decimal MaxAmount { get; set; }
        public bool IsConsiderMinWorkingDaysEmployee { get; set; }
        /// <summary>
        /// The count is stored apart from the IsConsiderMinWorkingDaysEmployee flag above, and each
        /// is set on its own.
        /// </summary>
        public int MinWorkingDays { get; set; }
        public string SalaryHeadName { get; set; }
        public string SalaryStructureName { get; set; }
    }
}
