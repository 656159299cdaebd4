/*
 * Names one expense category by id, with optional remarks; the properties carry no validation
 * attributes.
 */
using System.Web;

namespace TorroTec.Models
{
    public class ExpenseCategory
    {
        public int ExpenseCategoryId
        {
            set;
            get;
        }
        public string ExpenseName
        {
            set;
            get;
        }
        public string Remarks
        {
            set;
            get;
        }
    }
}
