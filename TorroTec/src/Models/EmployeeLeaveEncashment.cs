/*
 * Records one leave encashment for an employee, leave type and leave year. It holds the number of
 * leaves encashed, the amount split into taxable and exempted parts, the caps on amount and
 * leaves, and how and when the payment was made.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeLeaveEncashment
    {
        public short EmployeeId { get; set; }
        public short LeaveTypeId { get; set; }
        public short LeaveYear { get; set; }
        public decimal EncashmentAmount { get; set; }
        public decimal TaxableAmount { get; set; }
        public decimal ExemptedAmount { get; set; }
        /// <summary>
        /// NoOfEncashLeave, and MaxLeaveToEncash below, are decimal, so fractional leave counts
        /// such as 2.5 can be held.
        /// </summary>
        public decimal NoOfEncashLeave { get; set; }
        public DateTime PayMonth { get; set; }
        public decimal MaxAmount { get; set; }
        public decimal MaxLeaveToEncash { get; set; }
        public string PaymentMode { get; set; }
        public DateTime DateOfPayment { get; set; }
        public string ChequeDDNo { get; set; }
        public DateTime ChequeDDDate { get; set; }
        public int FormulaId { get; set; }
        public int EmployeeLeaveEncashmentId { get; set; }
        public string DateOfPaymentStr { get; set; }
        public string ChequeDDDateStr { get; set; }
        /// <summary>
        /// DOJ and DOR are DateTime here, but strings in EmployeeGratuityDisbrusment.
        /// </summary>
        public DateTime DOJ { get; set; }
        public DateTime DOR { get; set; }
        public string PayMonthStr { get; set; }
    }
}
