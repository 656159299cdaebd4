using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// An employee's declaration of flexible-benefit amounts for a financial year. The payroll
    /// keeps one row per head and year in PRoll_EmployeeFBPMonthly (heads of FBPType Monthly) or
    /// PRoll_EmployeeFBPYearly (Yearly) with the YearlyTotalEntitlement it works out; the
    /// declaration sets FBPDeclaredAmount (as declared) and YearlyTotalAmount (declared, capped
    /// at the entitlement), which the income-tax calculation reads.
    /// </summary>
    public class EmployeeFBPDeclarationManagement : DatabaseGlobal
    {
        /// <summary>
        /// The employee's heads of the given FBP type (Monthly or Yearly) for the financial year,
        /// with entitlement and declared amounts.
        /// </summary>
        public List<EmployeeFBPDeclarationMonthly> GetBPDeclarationList(string FBPType, int EmployeeId, int FinancialYear)
        {
            try
            {
                OpenConnection();
                string Query;
                if (string.Equals(FBPType, "Yearly", StringComparison.OrdinalIgnoreCase))
                    Query = "SELECT PRoll_EmployeeFBPYearly.EmployeeId, PRoll_EmployeeFBPYearly.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeFBPYearly.FinancialYear, PRoll_EmployeeFBPYearly.YearlyTotalEntitlement, PRoll_EmployeeFBPYearly.YearlyTotalAmount as AnnualDeclared, PRoll_EmployeeFBPYearly.YearlyTotalAmount as FBPDeclaredAmount FROM PRoll_EmployeeFBPYearly INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeFBPYearly.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId WHERE PRoll_EmployeeFBPYearly.EmployeeId=@p0 and PRoll_EmployeeFBPYearly.FinancialYear=@p1 ORDER BY PRoll_SalaryHeads.SalaryHeadName";
                else
                    Query = "SELECT PRoll_EmployeeFBPMonthly.EmployeeId, PRoll_EmployeeFBPMonthly.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeFBPMonthly.FinancialYear, PRoll_EmployeeFBPMonthly.YearlyTotalEntitlement, PRoll_EmployeeFBPMonthly.YearlyTotalAmount as AnnualDeclared, PRoll_EmployeeFBPMonthly.FBPDeclaredAmount FROM PRoll_EmployeeFBPMonthly INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeFBPMonthly.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId WHERE PRoll_EmployeeFBPMonthly.EmployeeId=@p0 and PRoll_EmployeeFBPMonthly.FinancialYear=@p1 ORDER BY PRoll_SalaryHeads.SalaryHeadName";
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "", EmployeeId, FinancialYear);
                return CommonFunction.ConvertDataTable<EmployeeFBPDeclarationMonthly>(dt);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Stores the declaration of one monthly FBP head. When the payroll has not yet written
        /// the head's row for the year, it is added with the given entitlement.
        /// </summary>
        public void UpdateEmployeeFBPDeclarationMonthly(EmployeeFBPDeclarationMonthly objDeclaration)
        {
            try
            {
                OpenConnection();
                int Count = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_EmployeeFBPMonthly where EmployeeId=@p0 and SalaryHeadId=@p1 and FinancialYear=@p2", "",
                    objDeclaration.EmployeeId, objDeclaration.SalaryHeadId, objDeclaration.FinancialYear);
                if (Count > 0)
                    SmartOfficePayroll_ExecuteNonQueryWithParameters("update PRoll_EmployeeFBPMonthly set FBPDeclaredAmount=@p0, YearlyTotalAmount=@p1 where EmployeeId=@p2 and SalaryHeadId=@p3 and FinancialYear=@p4", "",
                        objDeclaration.FBPDeclaredAmount, objDeclaration.AnnualDeclared, objDeclaration.EmployeeId, objDeclaration.SalaryHeadId, objDeclaration.FinancialYear);
                else
                    SmartOfficePayroll_ExecuteNonQueryWithParameters("insert into PRoll_EmployeeFBPMonthly(EmployeeId, SalaryHeadId, YearlyTotalEntitlement, YearlyTotalAmount, FBPDeclaredAmount, FinancialYear, Remarks) values(@p0, @p1, @p2, @p3, @p4, @p5, '')", "",
                        objDeclaration.EmployeeId, objDeclaration.SalaryHeadId, objDeclaration.YearlyTotalEntitlement, objDeclaration.AnnualDeclared, objDeclaration.FBPDeclaredAmount, objDeclaration.FinancialYear);
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
