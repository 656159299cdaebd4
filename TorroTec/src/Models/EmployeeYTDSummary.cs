/*
 * Forms one salary head's row in a year-to-date view. It has twelve fixed month slots and a
 * TotalAmount, and IsEarningComponent tells earning heads from the others.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeYTDSummary
    {
        public bool IsEarningComponent { get; set; }
        public int SalaryHeadId { get; set; }
        public string SalaryHeadName { get; set; }
        /// <summary>
        /// The slots are numbered by position only; whoever fills them decides which calendar month
        /// each slot stands for. TotalAmount is not computed from the twelve slots in this class.
        /// </summary>
        public decimal Month1TotalAmount { get; set; }
        public decimal Month2TotalAmount { get; set; }
        public decimal Month3TotalAmount { get; set; }
        public decimal Month4TotalAmount { get; set; }
        public decimal Month5TotalAmount { get; set; }
        public decimal Month6TotalAmount { get; set; }
        public decimal Month7TotalAmount { get; set; }
        public decimal Month8TotalAmount { get; set; }
        public decimal Month9TotalAmount { get; set; }
        public decimal Month10TotalAmount { get; set; }
        public decimal Month11TotalAmount { get; set; }
        public decimal Month12TotalAmount { get; set; }
        public decimal TotalAmount { get; set; }
    }
}
