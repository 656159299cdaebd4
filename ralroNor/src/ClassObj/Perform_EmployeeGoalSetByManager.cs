/*
 * Holds one goal row for an employee: the question text, its decimal weightage, the review form
 * name, and the review period's from and to dates as DateTime values.
 */
using System;

namespace ralroNor.ClassObj
{
    public class Perform_EmployeeGoalSetByManager
    {
        public string EmployeeName { get; set; }
        public string EmployeeCode { get; set; }
        public string Question { get; set; }
        public decimal Weightage { get; set; }
        public string ReviewFormName { get; set; }
        public DateTime ReviewPeroidFromDate { get; set; }
        public DateTime ReviewPeroidToDate { get; set; }
    }
}
