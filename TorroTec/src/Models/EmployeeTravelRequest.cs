/*
 * Holds one travel request: the trip dates, name and description, MOT, the estimated price and
 * estimate file name, the approval fields, and the employee's code and name.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeTravelRequest
    {
        public int EmployeeId { get; set; }
        public string TripFromDate { get; set; }
        public string TripToDate { get; set; }
        public string TripName { get; set; }
        public string TripDescription { get; set; }
        public string MOT { get; set; }
        public decimal EstimatePrice { get; set; }
        public string EstimateFileName { get; set; }
        /// <summary>
        /// IsApproved is an int, so it is not limited to two states. The trip, applied and approval
        /// dates are all strings.
        /// </summary>
        public int IsApproved { get; set; }
        public string ApprovedBy { get; set; }
        public string ApprovedDeclineOn { get; set; }
        public int EmployeeTravelRequestID { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string AppliedOn { get; set; }
        public string ReportingManagersMailIds { get; set; }
    }
}
