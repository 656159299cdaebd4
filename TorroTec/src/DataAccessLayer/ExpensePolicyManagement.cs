/*
 * Loads the limits of one expense policy: each ExpensePolicy_SubCategory row of the policy becomes
 * one entry of its sub-category list.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Expense policies: the limits per expense sub-category (ExpensePolicy_SubCategory) that an
    /// employee's claims are checked against.
    /// </summary>
    public class ExpensePolicyManagement : DatabaseGlobal
    {
        public ExpensePolicy GetExpensePolicy(int ExpensePolicyId)
        {
            // The list is created before the query runs, so a policy with no sub-category rows, or
            // an unknown id, returns an empty list rather than null.
            ExpensePolicy objExpensePolicy = new ExpensePolicy { ExpensePolicy_SubCategoryList = new List<ExpensePolicy_SubCategory>() };
            try
            {
                OpenConnection();
                string Query = "SELECT ExpenseSubCategoryId, PerMonthLimit, PerInstanceLimit FROM ExpensePolicy_SubCategory WHERE ExpensePolicyId=@p0";
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "", ExpensePolicyId);
                foreach (DataRow dr in dt.Rows)
                {
                    // A NULL limit reads as 0. ExpenseSubCategoryId is converted directly, so a
                    // NULL there makes Convert.ToInt32 throw.
                    objExpensePolicy.ExpensePolicy_SubCategoryList.Add(new ExpensePolicy_SubCategory
                    {
                        ExpenseSubCategoryId = Convert.ToInt32(dr["ExpenseSubCategoryId"]),
                        PerMonthLimit = dr["PerMonthLimit"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PerMonthLimit"]),
                        PerInstanceLimit = dr["PerInstanceLimit"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PerInstanceLimit"])
                    });
                }
            }
            finally
            {
                CloseConnection();
            }
            return objExpensePolicy;
        }
    }
}
