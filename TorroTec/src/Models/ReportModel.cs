/*
 * Gathers the inputs a report request can carry: filter switches, employee, company, department
 * and group ids, months and date ranges, custom format details, and responsible-person and payment
 * details. The class only holds values.
 */
using System;

namespace TorroTec.Models
{
    public partial class ReportModel
    {
        /// <summary>
        /// These three flags are separate bools, so more than one filter can be on at the same
        /// time.
        /// </summary>
        public bool IsFilterEmployee { get; set; }
        public bool IsFilterCompany { get; set; }
        public bool IsFilterDepartment { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public bool IsExcat { get; set; }
        public string EmployeeDesignation { get; set; }
        public int EmployeeLocation { get; set; }
        public string EmploymentType { get; set; }
        public int CategoryId { get; set; }
        public int CompanyId { get; set; }
        public int EmployeeId { get; set; }
        public int SalaryStructureId { get; set; }
        public int ESIGroupId { get; set; }
        public int PTGroupId { get; set; }
        public int PFGroupId { get; set; }
        public int DepartmentId { get; set; }
        /// <summary>
        /// Each multiple selection is held in one string here, unlike the single int CompanyId and
        /// DepartmentId above.
        /// </summary>
        public string SelectedCompanyIds { get; set; }
        public string SelectedDepartmentIds { get; set; }
        /// <summary>
        /// Months and the taxable year are kept as strings, while FromDate, ToDate and PaymentDate
        /// below are DateTime values.
        /// </summary>
        public string SalaryMonth { get; set; }
        public string TaxableYear { get; set; }
        public string PayslipType { get; set; }
        public string FromMonth { get; set; }
        public string SelectedState { get; set; }
        public string GroupBy { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public DateTime PaymentDate { get; set; }
        public string ResponsiblePersonName { get; set; }
        public string Place { get; set; }
        public string ResponsiblePersonDesignation { get; set; }
        public string ResponsiblePersonFatherName { get; set; }
        public string ModeOfPayment { get; set; }
        public string DSCPIN { get; set; }
        public string StrMessage { get; set; }
        /// <summary>
        /// Identifies a custom format by its int id and by separate name and header-name strings.
        /// </summary>
        public int CustomizePayrollReportId { get; set; }
        public string CustomizeFormatName { get; set; }
        public string CustomizeFormatHeaderName { get; set; }
        public string PayrollMonth { get; set; }
        public string FieldName { get; set; }
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; } 
        public string FieldHaderName { get; set; } 
        /// <summary>
        /// TeamId and GradeId are strings, unlike the other ids in this class, which are int.
        /// </summary>
        public string TeamId { get; set; }

        public string GradeId { get; set; }
    }
}
