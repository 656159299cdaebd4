/*
 * Holds one recovery entry of an advance: the month it falls in, the amount to recover and the
 * advance's name.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeAdvancePaymentDetails
    {
        public DateTime RecoverMontYear { get; set; }
        public decimal AmountToRecover { get; set; }
        public string AdvanceName { get; set; }
    }
}
