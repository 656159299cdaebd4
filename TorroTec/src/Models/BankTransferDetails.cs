/*
 * Describes one bank transfer for a payroll month: the debit account, file name start, value date
 * and narration, how many employees and what net earning it covers, and whether it is void.
 */
using System;

namespace TorroTec.Models
{
    public class BankTransferDetails
    {
        public DateTime PayrollMonth { get; set; }
        public string DebitAccountNumber { get; set; }
        public string FileNameStart { get; set; }
        public string ValueDate { get; set; }
        public string Naration { get; set; }
        public int TotalEmployeesIncluded { get; set; }
        public decimal NetEarning { get; set; }
        public string EmployeeIds { get; set; }
        public bool IsVoidTransfer { get; set; }
        public int BankTransferId { get; set; }
    }
}
