/*
 * Holds the maximum exempt gratuity and leave encashment amounts for one financial year.
 */
namespace TorroTec.Models
{
    public class GratuityLeaveMaxAmountDetails
    {
        public int FinancialYear { get; set; }
        public decimal MaxLeaveEncashmentExemptedAmount { get; set; }
        public decimal MaxGratuityExemptedAmount { get; set; }
    }
}
