namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Ids of rows of PRoll_TDSRef (the TDS exemption reference of a salary head,
    /// PRoll_SalaryStructureHeads.TDSExemptionReferenceId) that the payroll code tests by name.
    /// </summary>
    public enum TDSExemptionReferences
    {
        // The "Special Allowance" reference: a head with it is paid as a plain taxable allowance,
        // with no declaration or proof. The payroll database's PRoll_TDSRef must give that row this id.
        SpecialAllowance = 16
    }
}
