namespace TorroTec.Models
{
    /// <summary>
    /// One flexible-benefit head of an employee for a financial year (PRoll_EmployeeFBPMonthly
    /// or PRoll_EmployeeFBPYearly). YearlyTotalEntitlement is worked out by the payroll;
    /// FBPDeclaredAmount is what the employee declared and AnnualDeclared the same amount capped
    /// at the entitlement.
    /// </summary>
    public class EmployeeFBPDeclarationMonthly
    {
        public int EmployeeId { get; set; }
        public int SalaryHeadId { get; set; }
        public string SalaryHeadName { get; set; }
        public int FinancialYear { get; set; }
        public decimal YearlyTotalEntitlement { get; set; }
        public decimal AnnualDeclared { get; set; }
        public decimal FBPDeclaredAmount { get; set; }
    }
}
