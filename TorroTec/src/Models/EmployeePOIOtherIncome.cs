/*
 * Holds an employee's other-income declaration for a financial year: two named other incomes,
 * income from house property and interest on a housing loan.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeePOIOtherIncome
    {
        public short EmployeeId { get; set; }
        public short FinancialYear { get; set; }
        public decimal OtherIncome1 { get; set; }
        public decimal OtherIncome2 { get; set; }
        public decimal IncomeFromHouseProperty { get; set; }
        public decimal InterestOnHousingLoan { get; set; }
        public string OtherIncome1Name { get; set; }
        public string OtherIncome2Name { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Remarks, Status, Approved, IsProofSubmitted and NoDocument each appear twice, once plain
        /// and once with a 1 suffix, giving two separate sets of review fields. This class does not
        /// fix which incomes each set covers.
        /// </summary>
        public string Remarks1 { get; set; }
        public string Status { get; set; }
        public string Status1 { get; set; }
        public string Approved { get; set; }
        public string Approved1 { get; set; }
        public bool IsProofSubmitted { get; set; }
        public bool IsProofSubmitted1 { get; set; }
        public int NoDocument { get; set; }
        public int NoDocument1 { get; set; }
        public int OtherIncomeId { get; set; }
    }
}
