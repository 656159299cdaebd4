/*
 * Models one Form 24Q tax challan. The deposit is split into TDS, surcharge, education cess,
 * interest, late fee and other amounts, alongside bank and voucher references and the employees
 * the challan covers. Form24QChallanDetails owns a list of Form24QChallanIncludedEmployeeDetails,
 * one per covered employee, each with a PAN and that month's tax parts. Form24QChallanFiling
 * repeats just the four tax figures.
 */
using System;
using System.Collections.Generic;

namespace TorroTec.Models
{
    public class Form24QChallanDetails
    {
        public int Form24QChallanDetailsId { get; set; }
        public int Form24QChallanEmployeeId { get; set; }
        public int Form24QChallanSettingId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string CompanySName { get; set; }
        public string CategorySName { get; set; }
        public string DepartmentSName { get; set; }
        public decimal TotalTaxDeducted { get; set; }
        public DateTime PayrollMonth { get; set; }
        public decimal AmountDeposited { get; set; }
        public decimal TDS { get; set; }
        public decimal EducationCess { get; set; }
        public decimal Others { get; set; }
        public DateTime PaymentDate { get; set; }
        public string ACKNo { get; set; }
        public string BranchCode { get; set; }
        public string VoucherNo { get; set; }
        public DateTime VoucherDate { get; set; }
        public string BankDetails { get; set; }
        public decimal Surcharge { get; set; }
        public decimal Interest { get; set; }
        public string ChequeOrDDNo { get; set; }
        public DateTime DeductionDate { get; set; }
        public string MinorHeadCode { get; set; }
        public decimal LatePayFee { get; set; }
        public string Form24QChallanDetailsCode { get; set; }
        public string Form24QChallanDetailsName { get; set; }
        /// <summary>
        /// This combined figure is stored as given; the class does not add interest, late fee or
        /// other amounts to the deposit itself.
        /// </summary>
        public decimal AmtwithInterestPenaltityOther { get; set; }
        public string BSRCode { get; set; }
        /// <summary>
        /// A text form of the payroll month, kept beside the DateTime PayrollMonth; nothing here
        /// keeps the two in step.
        /// </summary>
        public string PayrollMonthStr { get; set; }

        /// <summary>
        /// The list is null until a caller assigns one, so code that reads it must check for null
        /// first.
        /// </summary>
        public List<Form24QChallanIncludedEmployeeDetails> objForm24QChallanIncludedEmployeeDetailsList { set; get; }
    }


    public class Form24QChallanIncludedEmployeeDetails
    {
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string PanNo { get; set; }
        public string PanStatus { get; set; }
        public decimal TotalTaxDeducted { get; set; }
        public decimal CurrentMonthSurcharge { get; set; }
        public decimal CurentMonthEducationCess { get; set; }
        public decimal CurentMonthRawTax { get; set; }
        public decimal GrossSalaryChallan { get; set; }
    }

    /// <summary>
    /// Holds the same four tax fields as the included-employee class, without any employee
    /// identity.
    /// </summary>
    public class  Form24QChallanFiling
    {
        public decimal TotalTaxDeducted { get; set; }
        public decimal CurrentMonthSurcharge { get; set; }
        public decimal CurentMonthEducationCess { get; set; }
        public decimal CurentMonthRawTax { get; set; }
    }
}
