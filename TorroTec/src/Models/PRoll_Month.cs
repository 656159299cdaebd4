/*
 * Describes one payroll month: its begin and end dates, calendar days, daily hours, lock and
 * publish flags, and the last activity and who made it. It only stores values, so nothing here
 * checks that PayrollBeginDate comes before PayrollEndDate.
 */
namespace TorroTec.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    public class PRoll_Month
    {
        public int PayrollMonthId { get; set; }
        /// <summary>
        /// Required marks this member and SalaryCalendayDays for DataAnnotations validation.
        /// </summary>
        [Required]
        public System.DateTime PayrollMonth { get; set; }
        public System.DateTime PayrollBeginDate { get; set; }
        public System.DateTime PayrollEndDate { get; set; }
         [Required]
        public decimal SalaryCalendayDays { get; set; }
        public decimal DailyHours { get; set; }
        public bool IsAttendanceLocked { get; set; }
        public bool IsLockPreviousMonth { get; set; }
        public System.DateTime ModifiedDateTime { get; set; }
        public string ActivityName { get; set; }
        public string ModifiedBy { get; set; }
        public bool IsPublishPayslip { get; set; }
    }
}
