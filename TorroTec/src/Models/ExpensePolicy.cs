/*
 * Wraps the list of per-sub-category limits that make up an expense policy.
 */
using System;
using System.Collections.Generic;

namespace TorroTec.Models
{
    public class ExpensePolicy
    {
        public List<ExpensePolicy_SubCategory> ExpensePolicy_SubCategoryList { get; set; }
    }
}
