/*
 * Holds an incentive amount paid over the months from PayFromMonth to PayToMonth. It carries both
 * a single short EmployeeId and a string EmployeeIds, plus formatted string copies of the two
 * months.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeIncentive
    {
        public string EmployeeIds { get; set; }
        public short IncentiveId { get; set; }
        public DateTime PayFromMonth { get; set; }
        public DateTime PayToMonth { get; set; }
        public DateTime IssueDate { get; set; }
        public decimal Amount { get; set; }
        public short EmployeeId { get; set; }
        public int EmployeeIncentiveId { get; set; }
        public string FormattedPayFromMonth { get; set; }
        public string FormattedPayToMonth { get; set; }
    }
}
