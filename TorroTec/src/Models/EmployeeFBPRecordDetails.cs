using System;

namespace TorroTec.Models
{
    /// <summary>
    /// Flexible benefit amount paid (approved proof) or earned for a head in a month.
    /// </summary>
    public class EmployeeFBPRecordDetails
    {
        public int SalaryHeadId { get; set; }
        public int EmployeeId { get; set; }
        public decimal SubmittedProffAmount { get; set; }
        public bool IsApproved { get; set; }
        public DateTime PaidInMonth { get; set; }
        public string SalaryHeadName { get; set; }
        public bool IsPayInReimbrusmentPayslip { get; set; }
        public bool IsPayInSalaryPayslip { get; set; }
    }
}
