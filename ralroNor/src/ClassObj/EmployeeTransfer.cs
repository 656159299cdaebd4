/*
 * Holds a transfer of one employee to a new category, company, department, designation and
 * location, with its effective date, remarks and display details.
 */
using System;

namespace ralroNor.ClassObj
{
    public class EmployeeTransfer
    {
        public int CategoryId { get; set; }
        public string CategorySName { get; set; }
        public int CompanyId { get; set; }
        public string CompanySName { get; set; }
        public int DepartmentId { get; set; }
        public string DepartmentSName { get; set; }
        /// <summary>
        /// Designation and Location hold only ids, unlike category, company and department, which
        /// also carry a short name.
        /// </summary>
        public int Designation { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public string EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        public int Location { get; set; }
        public string TransferRemarks { get; set; }
    }
}
