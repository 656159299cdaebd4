/*
 * Records one filed Form 24Q return for a financial year and quarter, with its acknowledgement
 * number, receipt number and submission date.
 */
using System;

namespace TorroTec.Models
{
    public  class Form24QReturn
    {
        public int Form24QReturnId { get; set; }
        public int FinancialYear { get; set; }
        public int Quarter { get; set; }
        public string AckNo { get; set; }
        public string ReceiptNo { get; set; }
        public DateTime SubmittedDate { get; set; }
    }
}
