/*
 * Records income and deductions from an employee's previous employment for one financial year:
 * income after exemption, professional tax, PF, raw tax, surcharge, cess and income tax.
 */
namespace TorroTec.Models
{
    public class PreviousEmploymentIncomes
    {
        public int PreviousEmploymentIncomeId { get; set; }
        public int FinancialYear { get; set; }
        public int EmployeeId { get; set; }
       public decimal IncomeAfterExemption { get; set; }
        public decimal ProfessionalTax { get; set; }
        public decimal ProvidentFund { get; set; }
        public decimal RawTax { get; set; }
        public decimal SurCharge { get; set; }
        public decimal Cess { get; set; }
        public decimal IncomeTax { get; set; }
    }
}
