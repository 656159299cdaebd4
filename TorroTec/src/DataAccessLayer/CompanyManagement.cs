/*
 * Both lookups append a WHERE clause to one shared select, map the rows to Company and keep the
 * first, giving an empty Company when nothing matches.
 */
using System;
using System.Data;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Reads a branch (row of Companies) together with the payroll master company's name.
    /// </summary>
    public class CompanyManagement : DatabaseGlobal
    {
        /// <summary>
        /// The subquery takes the master company with the lowest MasterCompanyId, so every branch
        /// row carries the same name; callers append the WHERE clause after the trailing space.
        /// </summary>
        const string CompanySelect = "select Companies.*, (select top 1 MasterCompanyName from PRoll_MasterCompany order by MasterCompanyId) as MasterCompanyName from Companies ";

        public Company GetCompanyDetails(long CompanyId)
        {
            DataTable dtCompany = SmartOfficePayroll_FillDataTableWithParameters(CompanySelect + "where Companies.CompanyId=@p0", "", CompanyId);
            return CommonFunction.ConvertDataTable<Company>(dtCompany).FirstOrDefault() ?? new Company();
        }

        public Company GetCompanyDetailsByEmployeeId(int EmployeeId)
        {
            // An unknown employee gives a null CompanyId, so no row matches and the result is an
            // empty Company.
            DataTable dtCompany = SmartOfficePayroll_FillDataTableWithParameters(CompanySelect + "where Companies.CompanyId=(select CompanyId from Employees where EmployeeId=@p0)", "", EmployeeId);
            return CommonFunction.ConvertDataTable<Company>(dtCompany).FirstOrDefault() ?? new Company();
        }
    }
}
