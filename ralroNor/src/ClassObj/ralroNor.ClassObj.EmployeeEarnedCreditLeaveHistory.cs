/*
 * Holds one earned-leave credit entry for an employee: when and for which cycle it was credited,
 * the present-day count, the credit per present day, the minimum and maximum present-day bounds,
 * the cap on leave credited, and who last updated it. It has no validation attributes.
 */
using System;

namespace ralroNor.ClassObj
{
    public class EmployeeEarnedCreditLeaveHistory
    {
        #region Properties

        public int CreditEarnedLeaveHistoryId { get; set; }
        /// <summary>
        /// CreditedDate is a string, while UpdatedOn and PayrollToMonth are DateTime.
        /// </summary>
        public string CreditedDate { get; set; }
        public string CreditedCycle { get; set; }
        public string LeaveManualYear { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        public int LeaveAllotYear { get; set; }
        public int EmployeeId { get; set; }
        public int TotalPresentDays { get; set; }
        public double LeaveCreditPerPresentDay { get; set; }
        public string Remarks { get; set; }
        public DateTime UpdatedOn { get; set; }
        public string UpdatedBy { get; set; }
        public double MinPresentDay { get; set; }
        public double MaxPresentDay { get; set; }
        public DateTime PayrollToMonth { get; set; }
        public double MaxLeaveToBeCredited { get; set; }

        #endregion
    }
}
