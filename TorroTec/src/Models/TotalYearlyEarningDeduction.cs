/*
 * Holds one salary head's total for the year, with IsEarningComponent telling earning heads from
 * the others.
 */
using System;

namespace TorroTec.Models
{
    public class TotalYearlyEarningDeduction
    {
        public int SalaryHeadId { get; set; }
        public string SalaryHeadName { get; set; }
        public decimal TotalAmount { get; set; }
        public bool IsEarningComponent { get; set; }
    }
}
