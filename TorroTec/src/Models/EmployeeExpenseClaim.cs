/*
 * Carries one expense claim from submission through manager and admin review to payment. It holds
 * the invoice data, the category and sub-category ids, the payroll month, the amounts the employee
 * and the manager set, and the status and remarks fields. It also holds a run of optional string
 * fields whose names match particular kinds of expense. Most dates are DateTime, but the dates and
 * times tied to a kind of expense are plain strings, so nothing here checks them as dates.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeExpenseClaim
    {
        public string InvoiceNumber { get; set; }
        public DateTime InvoiceDate { get; set; }
        /// <summary>
        /// Amount is an int, while EmployeeAmount and ManagerAmount are decimal, so a fractional
        /// invoice value can be held only in the latter two.
        /// </summary>
        public int Amount { get; set; }
        public int ExpenseSubCategoryId { get; set; }
        public DateTime PayrollMonth { get; set; }
        public int EmployeeId { get; set; }
        public int EmployeeTravelRequestID { get; set; }
        /// <summary>
        /// DepartureDateTime is a string, unlike the DateTime invoice and payroll dates above.
        /// </summary>
        public string DepartureDateTime { get; set; }
        public bool IsApproved { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime ApprovedOn { get; set; }
        public string EmployeeRemarks { get; set; }
        public string ManagerRemarks { get; set; }
        public int ExpenseCategoryId { get; set; }
        public string FileName { get; set; }
        public string ModeOfPayment { get; set; }
        /// <summary>
        /// IsPaid is an int rather than a bool like IsApproved, so it is not limited to two states.
        /// </summary>
        public int IsPaid { get; set; }
        public DateTime SubmissionDate { get; set; }
        public DateTime AdminModifiedDate { get; set; }
        public string AdminRemarks { get; set; }
        public decimal EmployeeAmount { get; set; }
        public decimal ManagerAmount { get; set; }
        public string EmployeeClaimStatus { get; set; }
        public string MerchantName { get; set; }
        /// <summary>
        /// The fields from DepartureFrom through DataConsumedInGB are all strings, quantities and
        /// dates among them. Any numeric or date meaning is left to the code that reads them.
        /// </summary>
        public string DepartureFrom { get; set; }
        public string ArrivalTo { get; set; }
        public string PNRNumber { get; set; }
        public string RepairItems { get; set; }
        public string TypeOfFuel { get; set; }
        public string ConsuptionType { get; set; }
        public string FuelDistance_volume { get; set; }
        public string ParkingLocation { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public string HotelName { get; set; }
        public string CheckInDate { get; set; }
        public string CheckOutDate { get; set; }
        public string City { get; set; }
        public string ConferenceName { get; set; }
        public string ConferenceOrganizer { get; set; }
        public string ConferenceDate { get; set; }
        public string RestaurantOrEateryName { get; set; }
        public string GasProvider { get; set; }
        public string Quantity { get; set; }
        public string ElecticityBoard { get; set; }
        public string UnitConsumed { get; set; }
        public string NetworkProvider { get; set; }
        public string NetworkPackage { get; set; }
        public string DataConsumedInGB { get; set; }
        public int EmployeeExpenseClaimId { get; set; }
        public string LastModifiedBy_EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        /// <summary>
        /// FormattedPayrollMonth is a string kept beside the DateTime PayrollMonth; nothing in this
        /// class keeps the two in step.
        /// </summary>
        public string FormattedPayrollMonth { get; set; }
        public string ExpenseDetailsDescription { get; set; }
        public int DeleteStatus { get; set; }
        /// <summary>
        /// ReportingManagersMailIds is held as one string; nothing here splits or checks it.
        /// </summary>
        public string ReportingManagersMailIds { get; set; }
        public string ExpenseSubCategory { get; set; }
    }
}
