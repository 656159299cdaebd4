/*
 * Links an expense sub-category by integer ids to a company, department, category, salary
 * structure, location and designation; each id reads as zero until assigned.
 */
namespace TorroTec.Models
{
   public class ExpenseSubCategoryApplicability
    {
       public int ExpenseSubCategoryApplicableId { get; set; }
       public int ExpenseSubCategoryId { get; set; }
       public int CompanyId { get; set; }
       public int DepartmentId { get; set; }
       public int CategoryId { get; set; }
       public int SalaryStructureId { get; set; }
       public int LocationId { get; set; }
       public int DesignationId { get; set; }
    }
}
