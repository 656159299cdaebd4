/*
 * Summarises one advance. The issue date, principal, instalment counts, totals paid and closing
 * balance are all held as strings, and the recovery rows are held as a list of
 * EmployeeAdvancePaymentDetails.
 */
using System;
using System.Collections.Generic;

namespace TorroTec.Models
{
    public class EmployeeAdvanceSummary
    {
        public string IssueDate { get; set; }
        public string PrincipalAmount { get; set; }
        public string RecoverFrom { get; set; }
        public string NoOfInstallement { get; set; }
        public string Remarks { get; set; }
        public List<EmployeeAdvancePaymentDetails> objEmployeeAdvancePaymentDetails { get; set; }
        public string TotalAmountPaid { get; set; }
        public string TotalInstallmentPaid { get; set; }
        public string ClosingBalance { get; set; }
        /// <summary>
        /// RemainingInstallment is the only numeric field here; NoOfInstallement and
        /// TotalInstallmentPaid are strings.
        /// </summary>
        public int RemainingInstallment { get; set; }
    }
}
