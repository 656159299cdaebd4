/*
 * Holds the limits for one expense sub-category: a cap per month and a cap per instance.
 */
using System;

namespace TorroTec.Models
{
    public class ExpensePolicy_SubCategory
    {
        public decimal PerMonthLimit { get; set; }
        public decimal PerInstanceLimit { get; set; }
        public int ExpenseSubCategoryId { get; set; }
    }
}
