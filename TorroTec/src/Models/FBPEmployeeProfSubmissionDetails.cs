/*
 * Holds one employee's proof submission against a salary head: the claimed amount, invoice
 * details, the attached file, and the approval state with who changed it last.
 */
using System;

namespace TorroTec.Models
{
   public class FBPEmployeeProfSubmissionDetails
    {
        public int FBPEmployeeProfSubmissionId { get; set; }
        public int EmployeeId { get; set; }
        public int SalaryHeadId { get; set; }
        public decimal SubmittedProffAmount { get; set; }
        public string AttchedFileName { get; set; }
        public string EmployeeCode { get; set; }
        public string SalaryHeadName { get; set; }
        public string EmployeeName { get; set; }
        public bool IsApproved { get; set; }
        /// <summary>
        /// DateTime fields are value types, so unset ones read as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime LastModifiedDate { set; get; }
        public string LastModifiedBy { get; set; }
        public string Remarks { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime PaidInMonth { set; get; }
        public DateTime InvoiceDate { set; get; }
        /// <summary>
        /// The file content travels here as Base64 text, next to its name and extension.
        /// </summary>
        public string InvoiceImageBase64 { set; get; }
        public string UploadedFileName { set; get; }
        public string FileExtension { set; get; }
        public string FileName { set; get; }
    }
}
