/*
 * Pairs an employee id with the name of one salary head.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeEarnedEarningSalaryRates
    {
        public int EmployeeId { get; set; }
        public string SalaryHeadName { get; set; }
    }
}
