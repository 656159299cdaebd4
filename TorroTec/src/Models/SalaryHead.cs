/*
 * Describes one salary head: its names, the flags that set how it is treated and shown, its
 * payment mode, display order and sub-category. Every Is member is a bool except
 * IsIncludeInCTCEarningB, which is an int.
 */
namespace TorroTec.Models
{
    public class SalaryHead
    {
        public int SalaryHeadId { get; set; }        
        public string SalaryHeadName { get; set; }
        public string SalaryHeadPrintName { get; set; }
        public string FBPType { get; set; }
        public bool IsEarning { get; set; }
        public bool IsStatuory { get; set; }
        public bool IsCalcField { get; set; }
        public bool IsVariable { get; set; }
        public bool IsFBP { get; set; }
        public bool IsShownInPayslip { get; set; }
        public bool IsShowInNetEarningOnly { get; set; }
        public bool IsAllowNegativeValue { get; set; }
        /// <summary>
        /// Because this is an int, it can hold more than the two states the bool flags allow.
        /// </summary>
        public int IsIncludeInCTCEarningB { get; set; }
        
        public bool IsPayInSalaryPayslip { get; set; }
        public bool IsShowInTotalDeduction { get; set; } 
        public bool IsOneTimeTaxapplicable { get; set; } 
        public bool IsPayInReimbrusmentPayslip { get; set; } 
        public bool IsProfSubmissionRequired { get; set; } 
        public bool IsPayRemainingAmountTaxableAtEnd { get; set; } 
        public bool IsAcceptDeclaration { get; set; }
        public bool IsShowInGrossRate { get; set; }
        public bool IsIncludeInCTCOnly { get; set; }
        public bool IsShowInAnnualEarningOnly { get; set; }
        public bool IsShowZeroValueInPayslip { get; set; }
        /// <summary>
        /// ApplicableDesignation is a single string, not a list type.
        /// </summary>
        public string ApplicableDesignation { get; set; }
        public bool IsPaidInSalary { get; set; }
        public string ModeOfPayment { get; set; }
        /// <summary>
        /// This is a plain int, and nothing in this class keeps it unique across heads.
        /// </summary>
        public int DisplayOrderId { get; set; }
        public int JVID   { get; set; }
        public string SubCategory { get; set; }
    }
}
