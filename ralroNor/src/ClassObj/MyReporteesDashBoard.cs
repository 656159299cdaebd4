/*
 * Groups four lists for a reportees dashboard: two of Employee and two of EmployeeLeaveDashBoard
 * rows. None is initialized, so each is null until the caller assigns a list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    public class MyReporteesDashBoard
    {
        public List<Employee> objStaffListNotInToday2 { get; set; }
        public List<Employee> objStaffListOnLeaveTodaye2 { get; set; }
        public List<EmployeeLeaveDashBoard> objListMostLeaveTaken { get; set; }
        public List<EmployeeLeaveDashBoard> objListNoLeaveLeave { get; set; }
    }
}
