/*
 * Carries the options of a payroll run: the salary month range, the mode of calculation, and flags
 * for a theoretical run or a recalculation. It also holds employee filters by code (with IsExact),
 * name, category, designation, location, employment type, department, company and salary
 * structure.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeePayRollProcess
    {
        public bool IsTheoriticalCalculated { get; set; }
        public DateTime SalaryFromMonth { get; set; }
        public DateTime SalaryToMonth { get; set; }
        public string ModeOfCalculation { get; set; }
        /// <summary>
        /// EmployeeID, DepartmentId and CompanyId are strings, while EmployeeCategoryID and
        /// SalaryStructureId are int.
        /// </summary>
        public string EmployeeID { get; set; }
        public bool IsFilterEmployee { get; set; }
        public string EmployeeCode { get; set; }
        public bool IsExact { get; set; }
        public string EmployeeName { get; set; }
        public int EmployeeCategoryID { get; set; }
        public string EmployeeDesignation { get; set; }
        public string Location { get; set; }
        public string EmploymentType { get; set; }
        public string DepartmentId { get; set; }
        public string CompanyId { get; set; }
        public int SalaryStructureId { get; set; }
        /// <summary>
        /// This is a second DateTime range beside SalaryFromMonth and SalaryToMonth; nothing here
        /// ties the two ranges together.
        /// </summary>
        public DateTime Fromdatepicker { get; set; }
        public DateTime Todatepicker { get; set; }
        public bool IsRecalculated { get; set; }
    }
}
