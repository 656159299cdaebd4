/*
 * Names one loan type by id with an optional description; no validation attributes apply.
 */
using System.Web;

namespace TorroTec.Models
{
    public class Loan
    {
        public int LoanId
        {
            set;
            get;
        }
        public string LoanName
        {
            set;
            get;
        }
        public string Description
        {
            set;
            get;
        }
    }
}
