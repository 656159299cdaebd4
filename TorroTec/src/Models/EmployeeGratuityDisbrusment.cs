/*
 * Records one gratuity payment to an employee. It holds the salary and number of years considered,
 * the gratuity amount split into exempted and taxable parts, the cap in MaxAmount, the pay month,
 * and the payment mode with its cheque or DD details.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeGratuityDisbrusment
    {
        public DateTime ChequeDDDate { get; set; }
        public DateTime DateOfPayment { get; set; }
        /// <summary>
        /// EmployeeId is a short here, while several other models use int, so ids above 32767 do
        /// not fit.
        /// </summary>
        public short EmployeeId { get; set; }
        public string SalaryConsidered { get; set; }
        public string PaymentMode { get; set; }
        public string ChequeDDNo { get; set; }
        public decimal MaxAmount { get; set; }
        public short NoOfYears { get; set; }
        public decimal Salary { get; set; }
        public decimal GratuityAmount { get; set; }
        public decimal ExemptedAmount { get; set; }
        public decimal TaxableAmount { get; set; }
        public DateTime PayMonth { get; set; }
        public short FormulaId { get; set; }
        public int EmployeeGratuityDisbrusmentId { get; set; }
        /// <summary>
        /// These are string copies of DateTime fields above, and nothing keeps them in step. DOJ
        /// and DOR are strings here, though they are DateTime in EmployeeLeaveEncashment.
        /// </summary>
        public string DateOfPaymentStr { get; set; }
        public string ChequeDDDateStr { get; set; }
        public string DOJ { get; set; }
        public string DOR { get; set; }
        public string PayMonthStr { get; set; }
    }
}
