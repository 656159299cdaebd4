/*
 * Assigns an amount to one salary head for the period from ValidFrom to ValidTo.
 */
using System;

namespace TorroTec.Models
{
    public class SalayHeadAllot
    {
        public int SalaryHeadId { get; set; }
        public decimal SalaryHeadAmount { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }
}
