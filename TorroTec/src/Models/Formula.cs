/*
 * Formula stores a named expression, with both name and expression required, plus component text;
 * FormulaKeyValue pairs a salary head name with an amount kept as a string.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroTec.Models
{
   public class Formula
    {
        public int FormulaId { set; get; }
        [Required]
        public string FormulaName { set; get; }
        [Required]
        public string Expression { set; get; }
        public string Component { set; get; }
        public string SelectedComponents { set; get; }
    }
    public class FormulaKeyValue
    {
        public string SalaryHeadName { set; get; }
        public string Amount { set; get; }
    }
}
