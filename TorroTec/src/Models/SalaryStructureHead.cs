/*
 * Links a salary head to a salary structure through SalaryHeadId and SalaryStructureId. It also
 * holds how the head is calculated, its validity window, its tax and statutory settings, and which
 * contributions depend on it. The names of the head, formula and structure are copied in next to
 * their ids. The class stores values only and checks none of them.
 */
using System;

namespace TorroTec.Models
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
        /// <summary>
        /// CalcBasis and CalcType are free strings, not enums, so any value can be stored in them.
        /// </summary>
        public string CalcBasis { get; set; }
        public string CalcType { get; set; }
        public int FormulaId { get; set; }
        public int EffectivefromFinalcialYear { get; set; }
        public string Remarks { get; set; }
        public string Expression { get; set; }
        public Decimal LumpSum { get; set; }
        public bool IsManual { get; set; }
        /// <summary>
        /// This is an int sequence value, and nothing here keeps it unique within a structure.
        /// </summary>
        public int CalcWhilePayrollProcessOrder { get; set; }

        /// <summary>
        /// The percentages are double, while LumpSum and NonTaxableUpperLimit are decimal.
        /// </summary>
        public double PFPercentage { get; set; }
        public double ESICPercentage { get; set; }
        public int TDSExemptionReferenceId { get; set; }

        /// <summary>
        /// Validity is held both as DateTime and as the ValidFromStr and ValidToStr strings, and
        /// setting one form does not update the other.
        /// </summary>
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public string ValidFromStr { get; set; }
        public string ValidToStr { get; set; }

        public bool IsEarning { get; set; }
        public bool IsCalcField { get; set; }
        public bool IsStatuory { get; set; }
        public bool IsVariable { get; set; } 
        public bool IsFBP { get; set; }
        public bool IsShownInPayslip { get; set; }
        public bool IsFullyExempted { get; set; }
        public bool NonTaxableUpperLimitYearly { get; set; }
        public bool IsArrearsApplicable { get; set; }
        /// <summary>
        /// IsOnetimeTax and IsOneTimeTaxapplicable are two separate properties, and each is set on
        /// its own.
        /// </summary>
        public bool IsOnetimeTax { get; set; }
        public bool IsConsiderFutureTaxProjection { get; set; }
        public bool IsCarryForwardValueNextMonth { get; set; }
        public bool IsOneTimeTaxapplicable { get; set; }
        /// <summary>
        /// The limit amount is a decimal, while NonTaxableUpperLimitYearly above is only a bool.
        /// </summary>
        public decimal NonTaxableUpperLimit { get; set; }
        public bool IsVolPFDependOn { get; set; }
        public bool IsPFDependOn { get; set; }
        public bool IsESICDependOn { get; set; }
        public bool IsPTDependOn { get; set; }
        public bool IsLWFDependOn { get; set; }
        public bool IsGratuityDependOn { get; set; }
        public double GratuityPercentage { get; set; }



        public bool IsCalOnPayrollProcess { get; set; }
        public bool IsOpenComponent { get; set; }
        
        public bool IsCalculateBasicDaily { get; set; }
        public bool IsCalculateDAOnSlab { get; set; }
        public bool IsCalculateShiftAllowance { get; set; }
        public bool IsCalculateOTCalculation { get; set; }
        public bool IsconsiderForOTCalc { get; set; }
        public bool IsBonus { get; set; }
        public bool IsExGratia { get; set; }

    }



}
