/*
 * Pairs an exemption category with its maximum exemption limit.
 */
namespace TorroTec.Models
{
    public class TDSExemptionWithMaxValue
    {
        public string ExemptionCategory { get; set; }
        public decimal MaxExemptionLimit { get; set; }
    }
}
