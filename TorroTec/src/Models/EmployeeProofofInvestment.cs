/*
 * Holds an employee's declared amount for one tax exemption in a financial year. It also carries
 * the proof and review fields, and the exemption's name, category, description and limits.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeProofofInvestment
    {
        public short FinancialYear { get; set; }
        public decimal DeclaredAmount { get; set; }
        public short EmployeeId { get; set; }
        public short TDSExemptionId { get; set; }
        public bool IsProofSubmitted { get; set; }
        public string Remarks { get; set; }
        public string Status { get; set; }
        public string Approved { get; set; }
        public int NoDocument { get; set; }
        public int EmployeeProofofInvestmentId { get; set; }
        public string ExemptionName { get; set; }
        public string ExemptionCategory { get; set; }
        /// <summary>
        /// Two limits are held here; nothing in this class applies either of them to
        /// DeclaredAmount.
        /// </summary>
        public decimal MaxExemptionLimit { get; set; }
        public decimal SeprateExemptionLimit { get; set; }
        public string Description { get; set; }
    }
}
