/*
 * Holds one salary head as configured within a salary structure. It carries ids, names,
 * calculation basis, type and expression, a lump sum, percentages, a validity range and flags for
 * how the head is treated. All members are auto-properties with no logic, so nothing here checks
 * that ValidFrom precedes ValidTo or evaluates Expression.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace ralroNor.ClassObj
{
    public class SalaryStructureHead
    {
        public int SalaryStructureHeadsId { get; set; }
        public int SalaryHeadId { get; set; }
        public int SalaryStructureId { get; set; }
        public string SalaryHeadPrintName { get; set; }
        public string SalaryHeadName { get; set; }
        public string FormulaName { get; set; }
        public string SalaryStructureName { get; set; }
        public string CalcBasis { get; set; }
        public string CalcType { get; set; }
        public int FormulaId { get; set; }
        public string Remarks { get; set; }
        public string Expression { get; set; }
        /// <summary>
        /// LumpSum is decimal while the PF, ESIC and gratuity percentages are double, so code
        /// combining them must convert explicitly.
        /// </summary>
        public decimal LumpSum { get; set; }
        public double PFPercentage { get; set; }
        public double ESICPercentage { get; set; }
        public int TDSExemptionReferenceId { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }

        public bool IsEarning { get; set; }
        public bool IsCalcField { get; set; }
        public bool IsStatuory { get; set; }
        public bool IsVariable { get; set; }
        public bool IsFBP { get; set; }
        public bool IsShownInPayslip { get; set; }
        public bool IsVolPFDependOn { get; set; }
        public bool IsPFDependOn { get; set; }
        public bool IsESICDependOn { get; set; }
        public bool IsPTDependOn { get; set; }
        public bool IsGratuityDependOn { get; set; }
        public double GratuityPercentage { get; set; }
    }
}
