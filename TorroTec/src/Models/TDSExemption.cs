/*
 * Describes one TDS exemption: its name, category, a maximum limit and a separate limit, an Excel
 * category label and the financial year it takes effect.
 */
namespace TorroTec.Models
{
    public class TDSExemption
    {
        public int TDSExemptionId { get; set; }
        public string ExemptionName { get; set; }
        public string ExemptionCategory { get; set; }
        public decimal MaxExemptionLimit { get; set; }
        public decimal SeprateExemptionLimit { get; set; }
        public string ExcelExemptionCategory { get; set; }
        public int EffectiveFinancialYear { get; set; }
    }
}
