using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Daily wage rates per company and department (PRoll_CompanyDepartmentDailyWage): one
    /// amount per salary head, valid from its EffectiveFrom date. Formulas refer to them as
    /// CompanyDepartmentSalaryHead{SalaryHeadName} (and Component{SalaryHeadName} for day-wise
    /// production).
    /// </summary>
    public class CompanyDepartmentDailyWageDAL : DatabaseGlobal
    {
        /// <summary>
        /// The salary heads that have a company/department daily wage, one row per head
        /// (column SalaryHeadName).
        /// </summary>
        public DataTable GetCompanyDepartmentDailyWageDetailsSalaryHeadName()
        {
            DataTable dt = new DataTable();
            try
            {
                OpenConnection();
                string Query = "SELECT DISTINCT PRoll_SalaryHeads.SalaryHeadName FROM PRoll_CompanyDepartmentDailyWage INNER JOIN PRoll_SalaryHeads ON PRoll_CompanyDepartmentDailyWage.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId";
                dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "");
            }
            finally
            {
                CloseConnection();
            }
            return dt;
        }

        /// <summary>
        /// The rates now in force for the company and department: per head, the row with the
        /// latest EffectiveFrom (columns SalaryHeadId, SalaryHeadName, Amount, EffectiveFrom).
        /// </summary>
        public DataTable GetCompanyDepartmentDailyWageDetails(int CompanyId, int DepartmentId)
        {
            return GetCompanyDepartmentDailyWageDetailsWithEffectiveFromDate(CompanyId, DepartmentId, DateTime.Today.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// The rates in force on the given date for the company and department: per head, the row
        /// with the latest EffectiveFrom on or before that date.
        /// </summary>
        public DataTable GetCompanyDepartmentDailyWageDetailsWithEffectiveFromDate(int CompanyId, int DepartmentId, string EffectiveDate)
        {
            DataTable dt = new DataTable();
            try
            {
                OpenConnection();
                string Query = "SELECT W.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName, W.Amount, W.EffectiveFrom " +
                               " FROM PRoll_CompanyDepartmentDailyWage W INNER JOIN PRoll_SalaryHeads ON W.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                               " WHERE W.CompanyId=@p0 AND W.DepartmentId=@p1 AND W.EffectiveFrom<=@p2 " +
                               " AND W.EffectiveFrom = (SELECT MAX(W2.EffectiveFrom) FROM PRoll_CompanyDepartmentDailyWage W2 " +
                               "   WHERE W2.CompanyId=W.CompanyId AND W2.DepartmentId=W.DepartmentId AND W2.SalaryHeadId=W.SalaryHeadId AND W2.EffectiveFrom<=@p2)";
                dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "", CompanyId, DepartmentId, Convert.ToDateTime(EffectiveDate));
            }
            finally
            {
                CloseConnection();
            }
            return dt;
        }
    }
}
