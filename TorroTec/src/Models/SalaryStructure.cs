/*
 * Names a salary structure and holds its day-count settings: four flags plus SalaryCalendarDays,
 * together with two formula ids. The four day-count flags are separate bools, so nothing here
 * stops more than one of them from being true.
 */
namespace TorroTec.Models
{
    using System.ComponentModel.DataAnnotations;
    public class SalaryStructure
    {
        public int SalaryStructureId { get; set; }
        [Required]
        public string SalaryStructureName { get; set; }
        public string Remarks { get; set; }
        public bool IsSalaryRateDefinedOnGross { get; set; }

        public bool IsActualDaysPerMonth { get; set; }
        public bool IsOnlyWorkingDays { get; set; }
        public bool IsFixed30DaysInMonth { get; set; }
        public bool IsEditableDaysInMonth { get; set; }
        public decimal SalaryCalendarDays { get; set; }
        
        public bool IsMidOfMonth { get; set; }
        public int FormulaId { get; set; }
        public int SalaryCalendarFormulaId { get; set; }
    }
}
