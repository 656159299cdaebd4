/*
 * Describes a state's labour welfare fund from an effective date: up to three contribution period
 * dates, fixed employee and employer contributions, and a formula id for each share.
 */
using System;

namespace TorroTec.Models
{
    public class LaborWelfareDetails
    {
        public int LaborWelfareId { set; get; }
        public DateTime EffectiveFrom { set; get; }
        public int StateId { set; get; }
        public string StateName { set; get; }
        public string LaborWelfareName { set; get; }
        public string Description { set; get; }
        /// <summary>
        /// Each period is a DateTime, so an unset one reads as DateTime.MinValue.
        /// </summary>
        public DateTime ContributionPeroid1 { set; get; }
        public DateTime ContributionPeroid2 { set; get; }
        public DateTime ContributionPeroid3 { set; get; }
        public decimal EmployeeContribution { set; get; }
        public decimal EmployerContribution { set; get; }
        public int EmployeeContriFormula { set; get; }
        public int EmployerContriFormula { set; get; }
    }
}
