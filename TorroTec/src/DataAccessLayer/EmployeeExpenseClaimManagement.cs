using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Data-access class for claim rows; the OpenConnection, CloseConnection and
    /// SmartOfficePayroll_* calls are inherited, because none of them is declared here.
    /// </summary>
    public class EmployeeExpenseClaimManagement : DatabaseGlobal
    {
        /// <summary>
        /// Turns caller-supplied numeric text into a plain integer literal before it is spliced
        /// into SQL, so anything that is not a whole number stops the query instead of reaching it.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            // Null becomes an empty string, so null, blank and non-integer text all end in
            // ArgumentException rather than a null reference error; NumberStyles.Integer accepts
            // surrounding whitespace and one leading sign.
            if (!long.TryParse(value == null ? "" : value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                throw new ArgumentException("Invalid numeric value: " + value);
            // The parsed value is written back in invariant form, so " 0042 " becomes "42" and "
            // -5" becomes "-5".
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Cleans a comma-separated id list for an SQL IN clause by passing each entry through
        /// SqlNumber; a null argument fails on Split.
        /// </summary>
        private static string SqlNumberList(string values)
        {
            // Empty entries are dropped but whitespace-only ones are not: "3,,7" gives "3,7",
            // while "3, ,7" throws because " " reaches SqlNumber; "," yields an empty string.
            return string.Join(",", values.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(SqlNumber));
        }

        /// <summary>
        /// Returns a message string for outcomes the user can correct (locked month, policy limits)
        /// or success, and throws for a duplicate claim, an unapproved travel request or a
        /// departure date outside the trip; the finally block closes the connection on every path.
        /// </summary>
        public string AddEmployeeExpenseClaim(EmployeeExpenseClaim objEmployeeExpenseClaim)
        {
            // str is reused for every statement below, and the final ExecuteNonQuery runs whatever
            // text it holds at that point.
            string str = "";
            int Count = 0;
            string funresult = "";
            try
            {
                OpenConnection();

                // Duplicate test: a row counts if invoice number, invoice date, amount and
                // subcategory all match; the filter has no employee condition, so an identical
                // claim under any employee also counts.
                str = "Select count(*) from PRoll_EmployeeExpenseClaim where InvoiceNumber='" + EscapeSqlValue(objEmployeeExpenseClaim.InvoiceNumber) + "' and InvoiceDate=#" + objEmployeeExpenseClaim.InvoiceDate.ToString("yyyy-MM-dd") + "# and Amount=" + objEmployeeExpenseClaim.Amount.ToString() + " and ExpenseSubCategoryId=" + objEmployeeExpenseClaim.ExpenseSubCategoryId.ToString();
                Count = SmartOfficePayroll_ExecuteScalarInt(str, "");
                // Thrown rather than returned, so the caller sees an exception here but a plain
                // message for the lock and limit checks that follow.
                if (Count > 0) throw new Exception("Duplicate Expense for the InvoiceNumber,InvoiceDate,Amount.");

                PRoll_MonthManagement PRoll_MonthManagement = new PRoll_MonthManagement();
                // The lock is looked up by the claim's PayrollMonth, not by its invoice date, so
                // an old invoice can still be added to an open month.
                bool IsLocked = PRoll_MonthManagement.IsAttendanceLocked(objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd"));
                if (IsLocked)
                {
                    return "Payroll is locked for the selected Month.";
                }

                //Validate the claim against the employee's expense policy limits
                str = " Select ExpensePolicyId from Employees where EmployeeId=" + objEmployeeExpenseClaim.EmployeeId.ToString();
                // A policy id of zero or less means the employee has no expense policy, and both
                // limit checks are skipped.
                int ExpensePolicyId = SmartOfficePayroll_ExecuteScalarInt(str, "");
                if (ExpensePolicyId > 0)
                {
                    ExpensePolicyManagement objExpensePolicyManagement = new ExpensePolicyManagement();
                    ExpensePolicy objExpensePolicy = objExpensePolicyManagement.GetExpensePolicy(ExpensePolicyId);
                    // Limits apply only when the policy lists this subcategory; a subcategory
                    // absent from the policy passes with no limit.
                    ExpensePolicy_SubCategory objPolicySubCategory = objExpensePolicy.ExpensePolicy_SubCategoryList.FirstOrDefault(obj => obj.ExpenseSubCategoryId == objEmployeeExpenseClaim.ExpenseSubCategoryId);
                    if (objPolicySubCategory != null)
                    {
                        // A limit of zero switches that check off, so both limits are converted
                        // first and then compared against zero.
                        decimal PerMonthLimit = Convert.ToDecimal(objPolicySubCategory.PerMonthLimit);
                        decimal PerInstanceLimit = Convert.ToDecimal(objPolicySubCategory.PerInstanceLimit);
                        // Per-instance example: with PerInstanceLimit 1000, a claim of 1200
                        // returns the message and nothing is inserted, while a claim of exactly
                        // 1000 passes because the test is strictly greater.
                        if (PerInstanceLimit > 0 && (decimal)objEmployeeExpenseClaim.Amount > PerInstanceLimit)
                        {
                            return "Per Instance Limit Exceeded.";
                        }
                        // The monthly total is taken over the calendar month of the invoice date,
                        // not over the payroll month.
                        if (PerMonthLimit > 0)
                        {
                            DateTime InvoiceMonth = Convert.ToDateTime(objEmployeeExpenseClaim.InvoiceDate);
                            // Month and day are not zero-padded; for an invoice in February of a
                            // leap year this gives year-2-01 to year-2-29, built with DaysInMonth
                            // so the range ends on the real last day.
                            string MonthStart = InvoiceMonth.Year.ToString() + "-" + InvoiceMonth.Month.ToString() + "-01";
                            string MonthEnd = InvoiceMonth.Year.ToString() + "-" + InvoiceMonth.Month.ToString() + "-" + DateTime.DaysInMonth(InvoiceMonth.Year, InvoiceMonth.Month).ToString();
                            // Sums this employee's earlier claims in the same subcategory whose
                            // invoice date falls in that month, inclusive at both ends, and leaves
                            // out rows with IsApproved equal to 2.
                            str = " Select sum(Amount) from Proll_EmployeeExpenseClaim where EmployeeId=" + objEmployeeExpenseClaim.EmployeeId.ToString() + " and ExpenseSubCategoryId=" + objEmployeeExpenseClaim.ExpenseSubCategoryId.ToString() + " and InvoiceDate between #" + MonthStart + "# and #" + MonthEnd + "# and IsApproved<>2";
                            decimal MonthTotal = SmartOfficePayroll_ExecuteScalarDecimal(str, "");
                            // The new amount is added before comparing: with PerMonthLimit 5000
                            // and 4200 already claimed, a new 900 makes 5100 and is refused, while
                            // 800 makes exactly 5000 and passes.
                            MonthTotal += (decimal)objEmployeeExpenseClaim.Amount;
                            if (MonthTotal > PerMonthLimit)
                            {
                                return "Per Month Limit Exceeded.";
                            }
                        }
                    }
                }

                //Validate Travel Request if it is Approved
                if (objEmployeeExpenseClaim.EmployeeTravelRequestID > 0)
                {
                    // Only a travel request with IsApproved=1 is accepted; an id of zero or less
                    // means the claim is not tied to a trip and this block is skipped.
                    str = " Select * from Proll_EmployeeTravelRequest where EmployeeTravelRequestID=" + objEmployeeExpenseClaim.EmployeeTravelRequestID.ToString() + " and IsApproved=1";
                    DataTable dt = SmartOfficePayroll_ReturnDataTable(str, "");
                    // Thrown both when the request is not approved and when no request has that
                    // id, since both give an empty table.
                    if (dt.Rows.Count == 0) throw new Exception("Travel Request is not yet Approved.");

                    // Trip bounds come from the first returned row; they are compared by date only
                    // below, so times of day are ignored.
                    DateTime FromDate = Convert.ToDateTime(dt.Rows[0]["TripFromDate"]);
                    DateTime ToDate = Convert.ToDateTime(dt.Rows[0]["TripToDate"]);

                    // The departure check runs only when a departure value was entered; text that
                    // Convert.ToDateTime cannot parse throws a FormatException here.
                    if (!string.IsNullOrWhiteSpace(objEmployeeExpenseClaim.DepartureDateTime))
                    {
                        // DateTime.MinValue and any year-1900 value are treated as "no date given"
                        // and skip the range check.
                        if (Convert.ToDateTime(objEmployeeExpenseClaim.DepartureDateTime) != DateTime.MinValue && Convert.ToDateTime(objEmployeeExpenseClaim.DepartureDateTime).Year != (1900))
                        {
                            // Both ends are inclusive: departing on the trip's first or last day
                            // passes. For example, for a trip running from day 10 to day 14,
                            // days 10 to 14 pass.
                            if (!(Convert.ToDateTime(objEmployeeExpenseClaim.DepartureDateTime).Date >= FromDate.Date && Convert.ToDateTime(objEmployeeExpenseClaim.DepartureDateTime).Date <= ToDate.Date))
                            {
                                throw new Exception("DepartureDate should be between trip date.");
                            }
                        }
                    }
                }

                // Inserts the claim with every validated field; dates go in as yyyy-MM-dd
                // #literals#, while SubmissionDate and AdminModifiedDate are written as quoted
                // yyyy-MM-dd HH:mm:ss text.
                str = "INSERT INTO PRoll_EmployeeExpenseClaim (EmployeeId, PayrollMonth,InvoiceNumber, InvoiceDate, IsApproved, ApprovedBy, ApprovedOn, EmployeeRemarks, ManagerRemarks,ExpenseSubCategoryId,Amount, ExpenseCategoryId,FileName,ModeOfPayment,IsPaid,SubmissionDate,AdminModifiedDate,AdminRemarks,EmployeeTravelRequestID,EmployeeAmount,ManagerAmount,EmployeeClaimStatus)  Values ( " + objEmployeeExpenseClaim.EmployeeId.ToString() + ",  #" + objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd") + "#, '" + EscapeSqlValue(objEmployeeExpenseClaim.InvoiceNumber) + "',#" + objEmployeeExpenseClaim.InvoiceDate.ToString("yyyy-MM-dd") + "#, '" + objEmployeeExpenseClaim.IsApproved.ToString() + "', '" + EscapeSqlValue(objEmployeeExpenseClaim.ApprovedBy) + "',#" + objEmployeeExpenseClaim.ApprovedOn.ToString("yyyy-MM-dd") + "#, '" + EscapeSqlValue(objEmployeeExpenseClaim.EmployeeRemarks) + "', '" + EscapeSqlValue(objEmployeeExpenseClaim.ManagerRemarks) + "'," + objEmployeeExpenseClaim.ExpenseSubCategoryId.ToString() + "," + objEmployeeExpenseClaim.Amount.ToString() + "," + objEmployeeExpenseClaim.ExpenseCategoryId.ToString() + ",'" + EscapeSqlValue(objEmployeeExpenseClaim.FileName) + "','" + EscapeSqlValue(objEmployeeExpenseClaim.ModeOfPayment) + "','" + objEmployeeExpenseClaim.IsPaid.ToString() + "','" + objEmployeeExpenseClaim.SubmissionDate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + objEmployeeExpenseClaim.AdminModifiedDate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(objEmployeeExpenseClaim.AdminRemarks) + "'," + objEmployeeExpenseClaim.EmployeeTravelRequestID.ToString() + "," + objEmployeeExpenseClaim.EmployeeAmount.ToString() + "," + objEmployeeExpenseClaim.ManagerAmount.ToString() + ",'" + EscapeSqlValue(objEmployeeExpenseClaim.EmployeeClaimStatus) + "') ";
                SmartOfficePayroll_ExecuteNonQuery(str, "");

                // The subcategory's IsSystemGenerated flag decides whether subcategory-specific
                // detail columns are written onto the new row.
                str = "Select IsSystemGenerated from PRoll_ExpenseSubCategory where ExpenseSubCategoryId=" + objEmployeeExpenseClaim.ExpenseSubCategoryId.ToString();
                bool IsSystemGenerated = SmartOfficePayroll_ExecuteScalarBool(str, "");
                if (IsSystemGenerated)
                {
                    // Finds the new row by subcategory, employee and invoice number, taking the
                    // highest id so the row just inserted is chosen over earlier claims.
                    str = "Select max(EmployeeExpenseClaimId) from PRoll_EmployeeExpenseClaim where ExpenseSubCategoryId=" + objEmployeeExpenseClaim.ExpenseSubCategoryId.ToString() + " and EmployeeId=" + objEmployeeExpenseClaim.EmployeeId.ToString() + " and InvoiceNumber='" + EscapeSqlValue(objEmployeeExpenseClaim.InvoiceNumber) + "'";
                    int PayClaimId = SmartOfficePayroll_ExecuteScalarInt(str, "");
                    str = "Select ExpenseSubCategory from PRoll_ExpenseSubCategory where ExpenseSubCategoryId=" + objEmployeeExpenseClaim.ExpenseSubCategoryId.ToString();
                    // The subcategory name chosen here selects the branch below by exact,
                    // case-sensitive string comparison, so renaming a subcategory in the table
                    // changes which branch runs.
                    string ExpenseSubCategory = SmartOfficePayroll_ExecuteScalarString(str, "");


                    // Each branch builds a readable ExpenseDetailsDescription of "Label-value"
                    // lines joined by Environment.NewLine and prepares an UPDATE of the new row's
                    // detail columns; when no name matches, str keeps the subcategory-name query.
                    if (ExpenseSubCategory == "Air Fare Claim")
                    {
                        // For example, merchant X from A to B gives five lines: MerchantName-X,
                        // DepartureFrom-A, ArrivalTo-B, DepartureDateTime-…, PNRNumber-…; null
                        // properties add nothing after their dash.
                        string Description = "MerchantName-" + objEmployeeExpenseClaim.MerchantName + Environment.NewLine + "DepartureFrom-" + objEmployeeExpenseClaim.DepartureFrom + Environment.NewLine + "ArrivalTo-" + objEmployeeExpenseClaim.ArrivalTo + Environment.NewLine + "DepartureDateTime-" + objEmployeeExpenseClaim.DepartureDateTime + Environment.NewLine + "PNRNumber-" + objEmployeeExpenseClaim.PNRNumber;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',DepartureFrom='" + EscapeSqlValue(objEmployeeExpenseClaim.DepartureFrom) + "',ArrivalTo='" + EscapeSqlValue(objEmployeeExpenseClaim.ArrivalTo) + "',DepartureDateTime='" + EscapeSqlValue(objEmployeeExpenseClaim.DepartureDateTime) + "',PNRNumber='" + EscapeSqlValue(objEmployeeExpenseClaim.PNRNumber) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Train Claim")
                    {
                        string Description = "MerchantName-" + objEmployeeExpenseClaim.MerchantName + Environment.NewLine + "DepartureFrom-" + objEmployeeExpenseClaim.DepartureFrom + Environment.NewLine + "ArrivalTo-" + objEmployeeExpenseClaim.ArrivalTo + Environment.NewLine + "DepartureDateTime-" + objEmployeeExpenseClaim.DepartureDateTime + Environment.NewLine + "PNRNumber-" + objEmployeeExpenseClaim.PNRNumber;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',DepartureFrom='" + EscapeSqlValue(objEmployeeExpenseClaim.DepartureFrom) + "',ArrivalTo='" + EscapeSqlValue(objEmployeeExpenseClaim.ArrivalTo) + "',DepartureDateTime='" + EscapeSqlValue(objEmployeeExpenseClaim.DepartureDateTime) + "',PNRNumber='" + EscapeSqlValue(objEmployeeExpenseClaim.PNRNumber) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Bus Claim")
                    {
                        // Same as the air and train branches but without a PNR line or PNRNumber
                        // column.
                        string Description = "MerchantName-" + objEmployeeExpenseClaim.MerchantName + Environment.NewLine + "DepartureFrom-" + objEmployeeExpenseClaim.DepartureFrom + Environment.NewLine + "ArrivalTo-" + objEmployeeExpenseClaim.ArrivalTo + Environment.NewLine + "DepartureDateTime-" + objEmployeeExpenseClaim.DepartureDateTime;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',DepartureFrom='" + EscapeSqlValue(objEmployeeExpenseClaim.DepartureFrom) + "',ArrivalTo='" + EscapeSqlValue(objEmployeeExpenseClaim.ArrivalTo) + "',DepartureDateTime='" + EscapeSqlValue(objEmployeeExpenseClaim.DepartureDateTime) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Vehicle Repair Claim")
                    {
                        // The description holds only the repair items, though MerchantName is
                        // still written to its column.
                        string Description = "RepairItems-" + objEmployeeExpenseClaim.RepairItems;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',RepairItems='" + EscapeSqlValue(objEmployeeExpenseClaim.RepairItems) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Fuel Claim")
                    {
                        // Fuel details are stored as text columns; FuelDistance_volume is written
                        // as given, without any numeric conversion.
                        string Description = "MerchantName-" + objEmployeeExpenseClaim.MerchantName + Environment.NewLine + "TypeOfFuel-" + objEmployeeExpenseClaim.TypeOfFuel + Environment.NewLine + "ConsuptionType-" + objEmployeeExpenseClaim.ConsuptionType + Environment.NewLine + "FuelDistance_volume-" + objEmployeeExpenseClaim.FuelDistance_volume;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',TypeOfFuel='" + EscapeSqlValue(objEmployeeExpenseClaim.TypeOfFuel) + "',ConsuptionType='" + EscapeSqlValue(objEmployeeExpenseClaim.ConsuptionType) + "',FuelDistance_volume='" + EscapeSqlValue(objEmployeeExpenseClaim.FuelDistance_volume) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Parking Claim")
                    {
                        // Parking location and the from/to times are stored as text, as the caller
                        // supplies them.
                        string Description = "ParkingLocation-" + objEmployeeExpenseClaim.ParkingLocation + Environment.NewLine + "FromTime-" + objEmployeeExpenseClaim.FromTime + Environment.NewLine + "ToTime-" + objEmployeeExpenseClaim.ToTime;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',ParkingLocation='" + EscapeSqlValue(objEmployeeExpenseClaim.ParkingLocation) + "',FromTime='" + EscapeSqlValue(objEmployeeExpenseClaim.FromTime) + "',ToTime='" + EscapeSqlValue(objEmployeeExpenseClaim.ToTime) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Hotel/Accommodation Claim")
                    {
                        // Check-in and check-out values are written as quoted text, not as #date#
                        // literals.
                        string Description = "HotelName-" + objEmployeeExpenseClaim.HotelName + Environment.NewLine + "CheckInDate-" + objEmployeeExpenseClaim.CheckInDate + Environment.NewLine + "CheckOutDate-" + objEmployeeExpenseClaim.CheckOutDate + Environment.NewLine + "City-" + objEmployeeExpenseClaim.City;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',City='" + EscapeSqlValue(objEmployeeExpenseClaim.City) + "',CheckInDate='" + EscapeSqlValue(objEmployeeExpenseClaim.CheckInDate) + "',CheckOutDate='" + EscapeSqlValue(objEmployeeExpenseClaim.CheckOutDate) + "',HotelName='" + EscapeSqlValue(objEmployeeExpenseClaim.HotelName) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Education/Training Claim")
                    {
                        // Writes the same ParkingLocation, FromTime and ToTime fields and
                        // description labels as the Parking Claim branch.
                        string Description = "ParkingLocation-" + objEmployeeExpenseClaim.ParkingLocation + Environment.NewLine + "FromTime-" + objEmployeeExpenseClaim.FromTime + Environment.NewLine + "ToTime-" + objEmployeeExpenseClaim.ToTime;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',ParkingLocation='" + EscapeSqlValue(objEmployeeExpenseClaim.ParkingLocation) + "',FromTime='" + EscapeSqlValue(objEmployeeExpenseClaim.FromTime) + "',ToTime='" + EscapeSqlValue(objEmployeeExpenseClaim.ToTime) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Conference Claim")
                    {
                        // ConferenceDate is written to its column but does not appear in the
                        // description.
                        string Description = "ConferenceName-" + objEmployeeExpenseClaim.ConferenceName + Environment.NewLine + "ConferenceOrganizer-" + objEmployeeExpenseClaim.ConferenceOrganizer + Environment.NewLine + "MerchantName-" + objEmployeeExpenseClaim.MerchantName;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',ConferenceName='" + EscapeSqlValue(objEmployeeExpenseClaim.ConferenceName) + "',ConferenceOrganizer='" + EscapeSqlValue(objEmployeeExpenseClaim.ConferenceOrganizer) + "',ConferenceDate='" + EscapeSqlValue(objEmployeeExpenseClaim.ConferenceDate) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Entertainment Claim")
                    {
                        // Entertainment claims record only the merchant name.
                        string Description = "MerchantName-" + objEmployeeExpenseClaim.MerchantName;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Restaurant Claim")
                    {
                        // Stores the restaurant or eatery name next to the merchant name.
                        string Description = "MerchantName-" + objEmployeeExpenseClaim.MerchantName + Environment.NewLine + "RestaurantOrEateryName-" + objEmployeeExpenseClaim.RestaurantOrEateryName;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',RestaurantOrEateryName='" + EscapeSqlValue(objEmployeeExpenseClaim.RestaurantOrEateryName) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Cooking Gas Claim")
                    {
                        // Quantity is stored as quoted text.
                        string Description = "GasProvider-" + objEmployeeExpenseClaim.GasProvider + Environment.NewLine + "Quantity-" + objEmployeeExpenseClaim.Quantity + Environment.NewLine + "MerchantName-" + objEmployeeExpenseClaim.MerchantName;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',GasProvider='" + EscapeSqlValue(objEmployeeExpenseClaim.GasProvider) + "',Quantity='" + EscapeSqlValue(objEmployeeExpenseClaim.Quantity) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Electricity Claim")
                    {
                        // The ElecticityBoard spelling is used as it stands for both the property
                        // and the column.
                        string Description = "ElecticityBoard-" + objEmployeeExpenseClaim.ElecticityBoard + Environment.NewLine + "UnitConsumed-" + objEmployeeExpenseClaim.UnitConsumed + Environment.NewLine + "MerchantName-" + objEmployeeExpenseClaim.MerchantName;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',ElecticityBoard='" + EscapeSqlValue(objEmployeeExpenseClaim.ElecticityBoard) + "',UnitConsumed='" + EscapeSqlValue(objEmployeeExpenseClaim.UnitConsumed) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Mobile Bill Claim")
                    {
                        // Stores the network provider and package with the merchant name.
                        string Description = "NetworkProvider-" + objEmployeeExpenseClaim.NetworkProvider + Environment.NewLine + "NetworkPackage-" + objEmployeeExpenseClaim.NetworkPackage + Environment.NewLine + "MerchantName-" + objEmployeeExpenseClaim.MerchantName;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',NetworkProvider='" + EscapeSqlValue(objEmployeeExpenseClaim.NetworkProvider) + "',NetworkPackage='" + EscapeSqlValue(objEmployeeExpenseClaim.NetworkPackage) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                    else if (ExpenseSubCategory == "Internet/Broadband Claim")
                    {
                        // DataConsumedInGB is stored as quoted text, like the other detail values.
                        string Description = "NetworkProvider-" + objEmployeeExpenseClaim.NetworkProvider + Environment.NewLine + "DataConsumedInGB-" + objEmployeeExpenseClaim.DataConsumedInGB + Environment.NewLine + "MerchantName-" + objEmployeeExpenseClaim.MerchantName;
                        str = "Update PRoll_EmployeeExpenseClaim Set MerchantName='" + EscapeSqlValue(objEmployeeExpenseClaim.MerchantName) + "',NetworkProvider='" + EscapeSqlValue(objEmployeeExpenseClaim.NetworkProvider) + "',DataConsumedInGB='" + EscapeSqlValue(objEmployeeExpenseClaim.DataConsumedInGB) + "',ExpenseDetailsDescription='" + EscapeSqlValue(Description) + "' where EmployeeExpenseClaimId=" + PayClaimId.ToString();
                    }
                }
                // Runs the statement last placed in str, which is the detail UPDATE when a branch
                // above matched.
                SmartOfficePayroll_ExecuteNonQuery(str, "");
                // Reached only after every check passed and both statements ran; any database
                // exception escapes to the caller after the finally block.
                funresult = "Expense Claim Added Successfully.";
            }
            finally
            {
                // Also runs on the early returns for a locked month or an exceeded limit.
                CloseConnection();
            }
            return funresult;
        }
        /// <summary>
        /// Copies Amount into EmployeeAmount and ManagerAmount for approved claims where both are
        /// still zero, so rows that predate those columns get values.
        /// </summary>
        public void UpdateExpenseClaimEmployeeManagerAmount()
        {
            // For example, an approved claim with Amount 350 and both other amounts 0 ends with
            // 350 in all three; a row with either amount non-zero, or with Amount 0, is left as
            // is.
            string str = "update PRoll_EmployeeExpenseClaim set EmployeeAmount=Amount,ManagerAmount=Amount WHERE Amount>0 and EmployeeAmount=0 and ManagerAmount=0 and IsApproved=1";
           
            SmartOfficePayroll_ExecuteNonQuery(str, "");

        }
        /// <summary>
        /// Returns the subcategory ids allowed by the employee's expense policy as comma-separated
        /// text.
        /// </summary>
        public string GetExpenseSubCategoryList(string EmployeeId)
        {
            // SqlNumber throws ArgumentException when EmployeeId is not a whole number.
            string str = "Select ExpensePolicyId from Employees where EmployeeId=" + SqlNumber(EmployeeId);
            int ExpensePolicyId = SmartOfficePayroll_ExecuteScalarInt(str,"");
            string ExpenseSubCat = "";
            // With no policy (id zero or less), the empty string is returned.
            if (ExpensePolicyId>0)
            {
                str = "Select * from ExpensePolicy_SubCategory where ExpensePolicyId=" + ExpensePolicyId.ToString();
                DataTable dt = SmartOfficePayroll_ReturnDataTable(str,"");
                // Every id is followed by a comma, so ids 4 and 7 give "4,7," including a trailing
                // comma.
                foreach (DataRow dr in dt.Rows)
                    ExpenseSubCat = ExpenseSubCat + dr["ExpenseSubCategoryId"].ToString() + ",";
            }
            return ExpenseSubCat;
        }

        /// <summary>
        /// Overwrites the editable fields of an existing claim by EmployeeExpenseClaimId after
        /// checking the lock on the new PayrollMonth; none of the duplicate, policy or travel
        /// checks from adding are repeated.
        /// </summary>
        public string UpdateEmployeeExpenseClaim(EmployeeExpenseClaim objEmployeeExpenseClaim)
        {
            try
            {
                OpenConnection();
                #region 
                PRoll_MonthManagement PRoll_MonthManagement = new PRoll_MonthManagement();
                bool IsLocked = PRoll_MonthManagement.IsAttendanceLocked(objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd"));
                if (IsLocked) return "Payroll is locked for the selected Month.";
                #endregion

                string str = "";
                // FileName is overwritten only when a new name is supplied; otherwise the second
                // statement leaves the stored file name as it was.
                if (!string.IsNullOrWhiteSpace(objEmployeeExpenseClaim.FileName))
                    str = "UPDATE  PRoll_EmployeeExpenseClaim SET EmployeeId = " + objEmployeeExpenseClaim.EmployeeId.ToString() + ", PayrollMonth = #" + objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd") + "#,InvoiceNumber = '" + EscapeSqlValue(objEmployeeExpenseClaim.InvoiceNumber) + "', InvoiceDate=#" + objEmployeeExpenseClaim.InvoiceDate.ToString("yyyy-MM-dd") + "#, IsApproved = '" + objEmployeeExpenseClaim.IsApproved.ToString() + "', ApprovedBy= '" + EscapeSqlValue(objEmployeeExpenseClaim.ApprovedBy) + "', ApprovedOn = #" + objEmployeeExpenseClaim.ApprovedOn.ToString("yyyy-MM-dd") + "#, EmployeeRemarks = '" + EscapeSqlValue(objEmployeeExpenseClaim.EmployeeRemarks) + "', ManagerRemarks = '" + EscapeSqlValue(objEmployeeExpenseClaim.ManagerRemarks) + "',ExpenseSubCategoryId = " + objEmployeeExpenseClaim.ExpenseSubCategoryId.ToString() + ",Amount = " + objEmployeeExpenseClaim.Amount.ToString() + ", ExpenseCategoryId = " + objEmployeeExpenseClaim.ExpenseCategoryId.ToString() + ",FileName = '" + EscapeSqlValue(objEmployeeExpenseClaim.FileName) + "',ModeOfPayment = '" + EscapeSqlValue(objEmployeeExpenseClaim.ModeOfPayment) + "',IsPaid=" + objEmployeeExpenseClaim.IsPaid.ToString() + ",AdminModifiedDate=#" + objEmployeeExpenseClaim.AdminModifiedDate.ToString("yyyy-MM-dd HH:mm:ss") + "#,AdminRemarks='" + EscapeSqlValue(objEmployeeExpenseClaim.AdminRemarks) + "'  WHERE  EmployeeExpenseClaimId = " + objEmployeeExpenseClaim.EmployeeExpenseClaimId.ToString();
                else
                    str = "UPDATE  PRoll_EmployeeExpenseClaim SET EmployeeId = " + objEmployeeExpenseClaim.EmployeeId.ToString() + ", PayrollMonth = #" + objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd") + "#,InvoiceNumber = '" + EscapeSqlValue(objEmployeeExpenseClaim.InvoiceNumber) + "', InvoiceDate=#" + objEmployeeExpenseClaim.InvoiceDate.ToString("yyyy-MM-dd") + "#, IsApproved = '" + objEmployeeExpenseClaim.IsApproved.ToString() + "', ApprovedBy= '" + EscapeSqlValue(objEmployeeExpenseClaim.ApprovedBy) + "', ApprovedOn = #" + objEmployeeExpenseClaim.ApprovedOn.ToString("yyyy-MM-dd") + "#, EmployeeRemarks = '" + EscapeSqlValue(objEmployeeExpenseClaim.EmployeeRemarks) + "', ManagerRemarks = '" + EscapeSqlValue(objEmployeeExpenseClaim.ManagerRemarks) + "',ExpenseSubCategoryId = " + objEmployeeExpenseClaim.ExpenseSubCategoryId.ToString() + ",Amount = " + objEmployeeExpenseClaim.Amount.ToString() + ", ExpenseCategoryId = " + objEmployeeExpenseClaim.ExpenseCategoryId.ToString() + ",ModeOfPayment = '" + EscapeSqlValue(objEmployeeExpenseClaim.ModeOfPayment) + "',IsPaid=" + objEmployeeExpenseClaim.IsPaid.ToString() + ",AdminModifiedDate=#" + objEmployeeExpenseClaim.AdminModifiedDate.ToString("yyyy-MM-dd HH:mm:ss") + "#,AdminRemarks='" + EscapeSqlValue(objEmployeeExpenseClaim.AdminRemarks) + "'  WHERE  EmployeeExpenseClaimId = " + objEmployeeExpenseClaim.EmployeeExpenseClaimId.ToString();
                // No row count is checked, so an id that matches no row still returns the success
                // message.
                SmartOfficePayroll_ExecuteNonQuery(str, "");
                return "Expense Claim Updated Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Records one manager's decision in Proll_EmployeeExpenseApprover, keyed by employee,
        /// subcategory, invoice number, amount and invoice date, and returns true only when every
        /// approver role the workflow requires has approved; with no ExpenseClaim workflow
        /// configured it returns true at once.
        /// </summary>
        public bool ApproveMultiApproverExpenseClaim(string EmployeeId, string ExpenseSubCategoryId, string InvoiceNumber, decimal Amount, DateTime InvoiceDate, bool IsApproved, string ManagerId,string ManagerRemarks)
        {
            // Any ApprovalWorkFlow row of type ExpenseClaim turns on multi-approver handling,
            // whatever its category.
            string str = "select count(*) from ApprovalWorkFlow where WorkFlowType='ExpenseClaim'";

            int ApprovalCount = SmartOfficePayroll_ExecuteScalarInt(str, "");
            if (ApprovalCount > 0)
            {
                // The ids are normalised before use, so a non-numeric employee, subcategory or
                // manager id throws ArgumentException here.
                EmployeeId = SqlNumber(EmployeeId);
                ExpenseSubCategoryId = SqlNumber(ExpenseSubCategoryId);
                ManagerId = SqlNumber(ManagerId);
                // The employee's category picks which workflow rows apply; rows with CategoryId 0
                // apply to every category.
                int CategoryId = new EmployeeManagement().GetCategoryIdByEmployeeId(EmployeeId);
                // The IsCompnayHead column name is used as it stands; this and the next query only
                // check the manager's own flags, not any link to the employee.
                str = "select count(*) from Employees where EmployeeId=" + ManagerId + " and IsCompnayHead=1";
                bool IsCompHead = SmartOfficePayroll_ExecuteScalarBool(str, "");
                str = "select count(*) from Employees where EmployeeId=" + ManagerId + " and IsDepartmentHead=1";
                bool IsDeptHead = SmartOfficePayroll_ExecuteScalarBool(str, "");

                // Primary and secondary roles are specific to this employee, from
                // EmployeeReportingManagers.
                str = "select count(*) from EmployeeReportingManagers where ReportingManagerId=" + ManagerId + " and EmployeeId=" + EmployeeId + " and ManagerLevel='Primary'";
                bool IsPrimaryMgr = SmartOfficePayroll_ExecuteScalarBool(str, "");
                str = "select count(*) from EmployeeReportingManagers where ReportingManagerId=" + ManagerId + " and EmployeeId=" + EmployeeId + " and ManagerLevel='Secondary'";
                bool IsSecondaryMgr = SmartOfficePayroll_ExecuteScalarBool(str, "");

                // The approver row is matched on the amount's default ToString form inside quotes,
                // so every insert and lookup here must format the amount the same way.
                str = "select count(*) from Proll_EmployeeExpenseApprover where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                int Count = SmartOfficePayroll_ExecuteScalarInt(str, "");
                if (Count == 0)
                {
                    // Created once, on the first decision for this claim; later decisions update
                    // the same row.
                    str = "insert into Proll_EmployeeExpenseApprover(EmployeeId,ExpenseSubCategoryId,InvoiceNumber,Amount,InvoiceDate) values(" + EmployeeId + "," + ExpenseSubCategoryId + ",'" + EscapeSqlValue(InvoiceNumber) + "','" + Amount.ToString() + "','" + InvoiceDate.ToString("yyyy-MM-dd") + "')";
                    SmartOfficePayroll_ExecuteNonQuery(str, "");
                }

                //Primary Manager Approval Check
                str = "select count(*) from ApprovalWorkFlow where WorkFlowType='ExpenseClaim' and IsPrimaryManager=1 and CategoryId in (0," + CategoryId.ToString() + ")";
                // Counts workflow rows that require a primary manager for this category or for
                // category 0.
                int IsPrimaryCount = SmartOfficePayroll_ExecuteScalarInt(str, "");
                // A decision is recorded under a role only when the workflow requires it and this
                // manager holds it; a manager with several roles updates each of them in one call.
                if (IsPrimaryCount > 0 && IsPrimaryMgr)
                {
                    if (IsApproved)
                    {
                        // Approval sets the flag, the approver's id, remarks and a timestamp from
                        // the local clock.
                        str = "Update Proll_EmployeeExpenseApprover set IsPrimaryManagerApproved=1,PrimaryManagerId=" + ManagerId + ",PrimaryManagerRemarks='" + EscapeSqlValue(ManagerRemarks) + "',PrimaryManagerLastModified=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(str, "");
                    }
                    else
                    {
                        // A rejection clears the flag and the approver id but keeps the remarks
                        // and leaves the timestamp unchanged.
                        str = "Update Proll_EmployeeExpenseApprover set IsPrimaryManagerApproved=0,PrimaryManagerId=0,PrimaryManagerRemarks='" + EscapeSqlValue(ManagerRemarks) + "' where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(str, "");
                    }
                }
                //Secondary Manager Approved Check
                str = "select count(*) from ApprovalWorkFlow where WorkFlowType='ExpenseClaim' and IsSecondaryManager=1 and CategoryId in (0," + CategoryId.ToString() + ")";
                // Secondary-manager step, same pattern as the primary step above.
                int IsSeconCount = SmartOfficePayroll_ExecuteScalarInt(str, "");

                // Skipped when the workflow needs no secondary manager or this manager is not the
                // employee's secondary manager.
                if (IsSeconCount > 0 && IsSecondaryMgr)
                {
                    if (IsApproved)
                    {
                        // Records the secondary approval with the manager id, remarks and local
                        // time.
                        str = "Update Proll_EmployeeExpenseApprover set IsSecondaryApproved=1,SecondaryManagerId=" + ManagerId + ",SecondaryManagerRemarks='" + EscapeSqlValue(ManagerRemarks) + "',SecondaryManagerLastModified=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(str, "");
                    }
                    else
                    {
                        // Clears the secondary approval and its id, keeping the remarks.
                        str = "Update Proll_EmployeeExpenseApprover set IsSecondaryApproved=0,SecondaryManagerId=0,SecondaryManagerRemarks='" + EscapeSqlValue(ManagerRemarks) + "' where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(str, "");
                    }
                }

                //Company Head Approval Check
                str = "select count(*) from ApprovalWorkFlow where WorkFlowType='ExpenseClaim' and IsCompanyHead=1 and CategoryId in (0," + CategoryId.ToString() + ")";
                // Company-head step, using the manager's IsCompnayHead flag read earlier.
                int IsCompCount = SmartOfficePayroll_ExecuteScalarInt(str, "");
                // Requires both a workflow row asking for the company head and the manager being
                // one.
                if (IsCompCount > 0 && IsCompHead)
                {
                    if (IsApproved)
                    {
                        // Records the company head's approval.
                        str = "Update Proll_EmployeeExpenseApprover set IsCompanyHeadApproved=1,CompanyHeadId=" + ManagerId + ",CompanyHeadRemarks='" + EscapeSqlValue(ManagerRemarks) + "',CompanyHeadLastModified=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(str, "");
                    }
                    else
                    {
                        // Clears the company head's approval and id.
                        str = "Update Proll_EmployeeExpenseApprover set IsCompanyHeadApproved=0,CompanyHeadId=0,CompanyHeadRemarks='" + EscapeSqlValue(ManagerRemarks) + "' where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(str, "");
                    }

                }
                //Department Head Approval Check
                str = "select count(*) from ApprovalWorkFlow where WorkFlowType='ExpenseClaim' and IsDepartmentHead=1 and CategoryId in (0," + CategoryId.ToString() + ")";
                // Department-head step, same pattern.
                int IsDeptIdCount = SmartOfficePayroll_ExecuteScalarInt(str, "");
                // Requires both a workflow row asking for the department head and the manager
                // being one.
                if (IsDeptIdCount > 0 && IsDeptHead)
                {
                    if (IsApproved)
                    {
                        // Records the department head's approval.
                        str = "Update Proll_EmployeeExpenseApprover set IsDepartmentHeadApproved=1,DepartmentHeadId=" + ManagerId + ",DepartmentHeadRemarks='" + EscapeSqlValue(ManagerRemarks) + "',DepartmentHeadLastModified=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(str, "");
                    }
                    else
                    {
                        // Clears the department head's approval and id.
                        str = "Update Proll_EmployeeExpenseApprover set IsDepartmentHeadApproved=0,DepartmentHeadId=0,DepartmentHeadRemarks='" + EscapeSqlValue(ManagerRemarks) + "' where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(str, "");
                    }

                }

                // The final check counts the approver row only if every flag the workflow requires
                // is set.
                str = "select count(*) from Proll_EmployeeExpenseApprover where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate.ToString("yyyy-MM-dd") + "#";
                // For example, if the workflow requires a primary manager and a department head, a
                // primary approval alone leaves IsDepartmentHeadApproved unset and the count is 0;
                // once the department head approves as well, the count becomes 1.
                if (IsPrimaryCount > 0) str = str + " and IsPrimaryManagerApproved=1";
                if (IsSeconCount > 0) str = str + " and IsSecondaryApproved=1";
                if (IsCompCount > 0) str = str + " and IsCompanyHeadApproved=1";
                if (IsDeptIdCount > 0) str = str + " and IsDepartmentHeadApproved=1";

                // Any matching row means fully approved; one rejection under a required role
                // clears its flag, so the result turns false again until that role approves.
                int ApprovedCount = SmartOfficePayroll_ExecuteScalarInt(str, "");
                if (ApprovedCount > 0)
                    return true;
                else
                    return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Applies a manager's decision to a claim; the claim row changes only after
        /// ApproveMultiApproverExpenseClaim reports that all required roles have approved.
        /// </summary>
        public string UpdateEmployeeExpenseClaimByManager(EmployeeExpenseClaim objEmployeeExpenseClaim, bool IsCameFromWeb = false)
        {
            try
            {
                OpenConnection();
                #region 
                PRoll_MonthManagement PRoll_MonthManagement = new PRoll_MonthManagement();
                bool IsLocked = PRoll_MonthManagement.IsAttendanceLocked(objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd"));
                // The lock is checked on the PayrollMonth the manager is submitting.
                if (IsLocked) return "Payroll is locked for the selected Month.";
                #endregion

                // The stored claim supplies the keys for the approver row, so those keys match the
                // ones the approver row was created with even if the incoming object carries
                // edited values.
                EmployeeExpenseClaim objExpAdd = GetEmployeeExpenseClaimDetails(objEmployeeExpenseClaim.EmployeeExpenseClaimId);
                // GetEmployeeExpenseClaimDetails returns id 0 when no claim with an employee row
                // matches, which produces this message.
                if (objExpAdd.EmployeeExpenseClaimId == 0)
                    return "EmployeeExpenseClaim does not exist with id ." + objEmployeeExpenseClaim.EmployeeExpenseClaimId.ToString();
                // LastModifiedBy_EmployeeId is taken as the deciding manager's id, and IsApproved
                // from the incoming object is the decision.
                bool IsMultiApprover = ApproveMultiApproverExpenseClaim(objExpAdd.EmployeeId.ToString(), objExpAdd.ExpenseSubCategoryId.ToString(), objExpAdd.InvoiceNumber, (decimal)objExpAdd.Amount, objExpAdd.InvoiceDate, Convert.ToBoolean(objEmployeeExpenseClaim.IsApproved), objEmployeeExpenseClaim.LastModifiedBy_EmployeeId,objEmployeeExpenseClaim.ManagerRemarks);
                if (!IsMultiApprover)
                {
                    // A partial approval returns the same success text as a completed one, though
                    // the claim row has not been changed.
                    return "Expense Claim Updated Successfully.";
                }
              
                string str = "";
                // Calls flagged as coming from the web also overwrite ManagerAmount and Amount;
                // other callers update only status, approval and remark fields.
                if (IsCameFromWeb)
                    str = "UPDATE  PRoll_EmployeeExpenseClaim SET  PayrollMonth = #" + objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd") + "#, IsApproved = '" + objEmployeeExpenseClaim.IsApproved.ToString() + "', ApprovedBy= '" + EscapeSqlValue(objEmployeeExpenseClaim.ApprovedBy) + "', ApprovedOn = #" + objEmployeeExpenseClaim.ApprovedOn.ToString("yyyy-MM-dd") + "#, ManagerRemarks = '" + EscapeSqlValue(objEmployeeExpenseClaim.ManagerRemarks) + "',AdminModifiedDate=#" + objEmployeeExpenseClaim.AdminModifiedDate.ToString("yyyy-MM-dd") + "#,ManagerAmount=" + objEmployeeExpenseClaim.ManagerAmount.ToString() + ",Amount=" + objEmployeeExpenseClaim.Amount.ToString() + ",EmployeeClaimStatus='" + EscapeSqlValue(objEmployeeExpenseClaim.EmployeeClaimStatus) + "'  WHERE  EmployeeExpenseClaimId = " + objEmployeeExpenseClaim.EmployeeExpenseClaimId.ToString();
                else
                    str = "UPDATE  PRoll_EmployeeExpenseClaim SET  PayrollMonth = #" + objEmployeeExpenseClaim.PayrollMonth.ToString("yyyy-MM-dd") + "#, IsApproved = '" + objEmployeeExpenseClaim.IsApproved.ToString() + "', ApprovedBy= '" + EscapeSqlValue(objEmployeeExpenseClaim.ApprovedBy) + "', ApprovedOn = #" + objEmployeeExpenseClaim.ApprovedOn.ToString("yyyy-MM-dd") + "#, ManagerRemarks = '" + EscapeSqlValue(objEmployeeExpenseClaim.ManagerRemarks) + "',AdminModifiedDate=#" + objEmployeeExpenseClaim.AdminModifiedDate.ToString("yyyy-MM-dd") + "#,EmployeeClaimStatus='" + EscapeSqlValue(objEmployeeExpenseClaim.EmployeeClaimStatus) + "'  WHERE  EmployeeExpenseClaimId = " + objEmployeeExpenseClaim.EmployeeExpenseClaimId.ToString();
                
                // AdminModifiedDate is written here as date only, without the time part used
                // elsewhere.
                SmartOfficePayroll_ExecuteNonQuery(str, "");
                return "Expense Claim Updated Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Looks up a claim id by employee, invoice number and payroll month; the month is compared
        /// as a quoted text value, so the caller's string must match how the column compares to
        /// text.
        /// </summary>
        public int GetEmployeeExpenseClaimIdByEmployeeIdInvoiceNumber(int EmployeeId, string InvoiceNumber,string PayrollMonth)
        {
            string cmdText = " SELECT EmployeeExpenseClaimId FROM  PRoll_EmployeeExpenseClaim where EmployeeId=" + EmployeeId.ToString()+" and InvoiceNumber='"+ EscapeSqlValue(InvoiceNumber) + "' and PayrollMonth='"+ EscapeSqlValue(PayrollMonth) + "'";
            return SmartOfficePayroll_ExecuteScalarInt(cmdText, "");
        }


        /// <summary>
        /// Loads one claim with the employee's code and name; when no row is found, the returned
        /// object keeps EmployeeExpenseClaimId 0, which callers test for.
        /// </summary>
        public EmployeeExpenseClaim GetEmployeeExpenseClaimDetails(int EmployeeExpenseClaimId)
        {
            DataSet objds = new DataSet();
            // EmployeeExpenseClaimId 0 is the "not found" marker, and the other fields keep their
            // defaults.
            EmployeeExpenseClaim objEmployeeExpenseClaim = new EmployeeExpenseClaim() { EmployeeExpenseClaimId = 0 };
            try
            {
                OpenConnection();


                // The inner join means a claim whose employee row is missing is also reported as
                // not found.
                string cmdText = " SELECT PRoll_EmployeeExpenseClaim.*,Employees.EmployeeCode,Employees.EmployeeName FROM  PRoll_EmployeeExpenseClaim inner join employees on PRoll_EmployeeExpenseClaim.Employeeid=Employees.EmployeeId WHERE  EmployeeExpenseClaimId = " + EmployeeExpenseClaimId.ToString();
               


                // Results go into a DataSet, so the connection is not needed while the row is
                // read.
                SmartOfficePayroll_FillDataset(cmdText, "", objds, "");
                CloseConnection();
                if (objds.Tables[0].Rows.Count > 0)
                {
                    // Ids are read as 32-bit integers.
                    objEmployeeExpenseClaim.EmployeeExpenseClaimId = Convert.ToInt32(objds.Tables[0].Rows[0]["EmployeeExpenseClaimId"]);
                    objEmployeeExpenseClaim.EmployeeId = Convert.ToInt32(objds.Tables[0].Rows[0]["EmployeeId"]);
                    // Convert.ToString turns a DBNull into an empty string, so text columns need
                    // no explicit null check.
                    objEmployeeExpenseClaim.EmployeeCode = Convert.ToString(objds.Tables[0].Rows[0]["EmployeeCode"]);
                    objEmployeeExpenseClaim.EmployeeName = Convert.ToString(objds.Tables[0].Rows[0]["EmployeeName"]);
                    // Date, id and boolean columns read without a DBNull test must be non-null, or
                    // their conversion throws.
                    objEmployeeExpenseClaim.PayrollMonth = Convert.ToDateTime(objds.Tables[0].Rows[0]["PayrollMonth"]);
                    objEmployeeExpenseClaim.InvoiceNumber = Convert.ToString(objds.Tables[0].Rows[0]["InvoiceNumber"]);
                    objEmployeeExpenseClaim.InvoiceDate = Convert.ToDateTime(objds.Tables[0].Rows[0]["InvoiceDate"]);
                    objEmployeeExpenseClaim.IsApproved = Convert.ToBoolean(objds.Tables[0].Rows[0]["IsApproved"]);
                    objEmployeeExpenseClaim.ApprovedBy = Convert.ToString(objds.Tables[0].Rows[0]["ApprovedBy"]);
                    objEmployeeExpenseClaim.ApprovedOn = Convert.ToDateTime(objds.Tables[0].Rows[0]["ApprovedOn"]);
                    objEmployeeExpenseClaim.EmployeeRemarks = Convert.ToString(objds.Tables[0].Rows[0]["EmployeeRemarks"]);
                    objEmployeeExpenseClaim.ManagerRemarks = Convert.ToString(objds.Tables[0].Rows[0]["ManagerRemarks"]);
                    objEmployeeExpenseClaim.ExpenseCategoryId = Convert.ToInt32(objds.Tables[0].Rows[0]["ExpenseCategoryId"]);
                    objEmployeeExpenseClaim.ExpenseSubCategoryId = Convert.ToInt32(objds.Tables[0].Rows[0]["ExpenseSubCategoryId"]);
                    objEmployeeExpenseClaim.Amount = Convert.ToInt32(objds.Tables[0].Rows[0]["Amount"]);
                    // These optional columns use an explicit DBNull test and default to an empty
                    // string.
                    objEmployeeExpenseClaim.ModeOfPayment = objds.Tables[0].Rows[0]["ModeOfPayment"] == DBNull.Value ? "" : Convert.ToString(objds.Tables[0].Rows[0]["ModeOfPayment"]);
                    objEmployeeExpenseClaim.FileName = Convert.ToString(objds.Tables[0].Rows[0]["FileName"]);
                    // Formatted as abbreviated month name, dash, four-digit year, using the
                    // current culture's month names.
                    objEmployeeExpenseClaim.FormattedPayrollMonth = Convert.ToDateTime(objds.Tables[0].Rows[0]["PayrollMonth"]).ToString("MMM-yyyy");
                    // IsPaid defaults to 0 when null.
                    objEmployeeExpenseClaim.IsPaid = objds.Tables[0].Rows[0]["IsPaid"] != DBNull.Value ? Convert.ToInt16(objds.Tables[0].Rows[0]["IsPaid"]) : 0;
                    objEmployeeExpenseClaim.AdminRemarks = objds.Tables[0].Rows[0]["AdminRemarks"] == DBNull.Value ? "" : Convert.ToString(objds.Tables[0].Rows[0]["AdminRemarks"]);
                    objEmployeeExpenseClaim.ExpenseDetailsDescription = objds.Tables[0].Rows[0]["ExpenseDetailsDescription"] == DBNull.Value ? "" : Convert.ToString(objds.Tables[0].Rows[0]["ExpenseDetailsDescription"]);
                    // Read through a 16-bit conversion, so ids above Int16.MaxValue throw an
                    // OverflowException; null becomes 0.
                    objEmployeeExpenseClaim.EmployeeTravelRequestID = objds.Tables[0].Rows[0]["EmployeeTravelRequestID"] != DBNull.Value ? Convert.ToInt16(objds.Tables[0].Rows[0]["EmployeeTravelRequestID"]) : 0;
                    objEmployeeExpenseClaim.SubmissionDate = Convert.ToDateTime(objds.Tables[0].Rows[0]["SubmissionDate"]);
                }
            }
            finally
            {
                // The DataSet is disposed and the connection closed on every path, including when
                // a conversion throws.
                objds.Dispose();
                CloseConnection();
            }
            return objEmployeeExpenseClaim;
        }


        /// <summary>
        /// Returns claims of active employees (RecordStatus=1), newest invoice first, for all
        /// employees when EmployeeIds is blank or only for the comma-separated ids given.
        /// </summary>
        public DataTable GetEmployeeExpenseClaimsDataTable(string EmployeeIds)
        {
            DataTable dt = new DataTable();
            try
            {
				string str="";
                OpenConnection();
                // Subcategory and company are inner joins, so claims lacking either are left out;
                // the travel request is a left join, so claims without a trip keep null trip
                // columns.
                if (string.IsNullOrWhiteSpace(EmployeeIds))
                     str = "SELECT PRoll_EmployeeExpenseClaim.EmployeeExpenseClaimId, PRoll_EmployeeExpenseClaim.EmployeeId, PRoll_EmployeeExpenseClaim.EmployeeClaimStatus, PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId, PRoll_EmployeeExpenseClaim.PayrollMonth, PRoll_EmployeeExpenseClaim.Amount, PRoll_EmployeeExpenseClaim.InvoiceNumber, PRoll_EmployeeExpenseClaim.InvoiceDate, PRoll_EmployeeExpenseClaim.EmployeeAmount, PRoll_EmployeeExpenseClaim.ManagerAmount, PRoll_EmployeeExpenseClaim.IsApproved, PRoll_EmployeeExpenseClaim.ApprovedBy, PRoll_EmployeeExpenseClaim.FileName, PRoll_EmployeeExpenseClaim.ApprovedOn, PRoll_EmployeeExpenseClaim.EmployeeRemarks, PRoll_EmployeeExpenseClaim.ManagerRemarks, PRoll_ExpenseSubCategory.ExpenseSubCategory, Employees.EmployeeCode, Employees.EmployeeName, PRoll_EmployeeExpenseClaim.IsPaid, PRoll_EmployeeExpenseClaim.SubmissionDate, PRoll_EmployeeExpenseClaim.AdminModifiedDate, PRoll_EmployeeExpenseClaim.ExpenseDetailsDescription, Proll_EmployeeTravelRequest.TripName, Proll_EmployeeTravelRequest.TripFromDate, Proll_EmployeeTravelRequest.TripToDate, Companies.CompanySName,Proll_EmployeeTravelRequest.EstimatePrice, Proll_EmployeeTravelRequest.EstimateFileName, Proll_EmployeeTravelRequest.MOT FROM     PRoll_EmployeeExpenseClaim INNER JOIN                   Employees ON PRoll_EmployeeExpenseClaim.EmployeeId = Employees.EmployeeId INNER JOIN                   PRoll_ExpenseSubCategory ON PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId = PRoll_ExpenseSubCategory.ExpenseSubCategoryId INNER JOIN                   Companies ON Employees.CompanyId = Companies.CompanyId LEFT OUTER JOIN                   Proll_EmployeeTravelRequest ON PRoll_EmployeeExpenseClaim.EmployeeTravelRequestID = Proll_EmployeeTravelRequest.EmployeeTravelRequestID  where Employees.RecordStatus=1  order by PRoll_EmployeeExpenseClaim.InvoiceDate desc";
                else
                    str = "SELECT PRoll_EmployeeExpenseClaim.EmployeeExpenseClaimId, PRoll_EmployeeExpenseClaim.EmployeeId, PRoll_EmployeeExpenseClaim.EmployeeClaimStatus, PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId, PRoll_EmployeeExpenseClaim.PayrollMonth, PRoll_EmployeeExpenseClaim.Amount, PRoll_EmployeeExpenseClaim.InvoiceNumber, PRoll_EmployeeExpenseClaim.InvoiceDate, PRoll_EmployeeExpenseClaim.EmployeeAmount, PRoll_EmployeeExpenseClaim.ManagerAmount, PRoll_EmployeeExpenseClaim.IsApproved, PRoll_EmployeeExpenseClaim.ApprovedBy, PRoll_EmployeeExpenseClaim.FileName, PRoll_EmployeeExpenseClaim.ApprovedOn, PRoll_EmployeeExpenseClaim.EmployeeRemarks, PRoll_EmployeeExpenseClaim.ManagerRemarks, PRoll_ExpenseSubCategory.ExpenseSubCategory, Employees.EmployeeCode, Employees.EmployeeName, PRoll_EmployeeExpenseClaim.IsPaid, PRoll_EmployeeExpenseClaim.SubmissionDate, PRoll_EmployeeExpenseClaim.AdminModifiedDate, PRoll_EmployeeExpenseClaim.ExpenseDetailsDescription, Proll_EmployeeTravelRequest.TripName, Proll_EmployeeTravelRequest.TripFromDate, Proll_EmployeeTravelRequest.TripToDate, Companies.CompanySName,Proll_EmployeeTravelRequest.EstimatePrice, Proll_EmployeeTravelRequest.EstimateFileName, Proll_EmployeeTravelRequest.MOT FROM     PRoll_EmployeeExpenseClaim INNER JOIN                   Employees ON PRoll_EmployeeExpenseClaim.EmployeeId = Employees.EmployeeId INNER JOIN                   PRoll_ExpenseSubCategory ON PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId = PRoll_ExpenseSubCategory.ExpenseSubCategoryId INNER JOIN                   Companies ON Employees.CompanyId = Companies.CompanyId LEFT OUTER JOIN                   Proll_EmployeeTravelRequest ON PRoll_EmployeeExpenseClaim.EmployeeTravelRequestID = Proll_EmployeeTravelRequest.EmployeeTravelRequestID  where  Employees.RecordStatus=1 and Employees.EmployeeId in (" + SqlNumberList(EmployeeIds) + ")  order by PRoll_EmployeeExpenseClaim.InvoiceDate desc";
                // The list form runs the ids through SqlNumberList, so a non-numeric entry throws
                // ArgumentException before any query runs.
                SmartOfficePayroll_FillDataTable(str, "", dt, "");
            }
            finally
            {
                CloseConnection();
            }
            return dt;
        }
        /// <summary>
        /// Returns every claim with subcategory, employee and trip details, with no employee-status
        /// filter and no ordering.
        /// </summary>
        public List<EmployeeExpenseClaim> GetEmployeeExpenseClaim()
        {
            DataSet objds = new DataSet();
            List<EmployeeExpenseClaim> objEmployeeExpenseClaimList = new List<EmployeeExpenseClaim>();
            try
            {
                OpenConnection();
                string cmdText = "SELECT        PRoll_EmployeeExpenseClaim.EmployeeExpenseClaimId, PRoll_EmployeeExpenseClaim.EmployeeId,EmployeeClaimStatus, PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId, PRoll_EmployeeExpenseClaim.PayrollMonth, "+
                         " PRoll_EmployeeExpenseClaim.Amount, PRoll_EmployeeExpenseClaim.InvoiceNumber, PRoll_EmployeeExpenseClaim.InvoiceDate, PRoll_EmployeeExpenseClaim.IsApproved, PRoll_EmployeeExpenseClaim.ApprovedBy, "+
                         " PRoll_EmployeeExpenseClaim.FileName, PRoll_EmployeeExpenseClaim.ApprovedOn, PRoll_EmployeeExpenseClaim.EmployeeRemarks, PRoll_EmployeeExpenseClaim.ManagerRemarks, "+
                         " PRoll_ExpenseSubCategory.ExpenseSubCategory, Employees.EmployeeCode, Employees.EmployeeName, PRoll_EmployeeExpenseClaim.IsPaid, PRoll_EmployeeExpenseClaim.SubmissionDate, "+ 
                         " PRoll_EmployeeExpenseClaim.AdminModifiedDate, PRoll_EmployeeExpenseClaim.ExpenseDetailsDescription, Proll_EmployeeTravelRequest.TripName, Proll_EmployeeTravelRequest.TripFromDate,  "+
                         " Proll_EmployeeTravelRequest.TripToDate FROM            PRoll_EmployeeExpenseClaim INNER JOIN "+
                         " PRoll_ExpenseSubCategory ON PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId = PRoll_ExpenseSubCategory.ExpenseSubCategoryId INNER JOIN "+
                         " Employees ON PRoll_EmployeeExpenseClaim.EmployeeId = Employees.EmployeeId LEFT OUTER JOIN "+
                         " Proll_EmployeeTravelRequest ON PRoll_EmployeeExpenseClaim.EmployeeTravelRequestID = Proll_EmployeeTravelRequest.EmployeeTravelRequestID  ";
                                              
                SmartOfficePayroll_FillDataset(cmdText, "", objds, "");
                // Rows are mapped into objects by CommonFunction.ConvertDataTable.
                objEmployeeExpenseClaimList = CommonFunction.ConvertDataTable<EmployeeExpenseClaim>(objds.Tables[0]);
             
            }
            finally
            {
                objds.Dispose();
                CloseConnection();
            }
            return objEmployeeExpenseClaimList;
        }

        /// <summary>
        /// Builds on GetEmployeeExpenseClaimsDataTable and then narrows to one subcategory; an
        /// ExpenseSubCategoryId of zero or less keeps every subcategory.
        /// </summary>
        public List<EmployeeExpenseClaim> GetEmployeeExpenseClaims(string EmployeeIds,int ExpenseSubCategoryId)
        {
            List<EmployeeExpenseClaim> objEmployeeExpenseClaimList = new List<EmployeeExpenseClaim>();
            DataTable dt = GetEmployeeExpenseClaimsDataTable(EmployeeIds);
            if (dt.Rows.Count>0 && ExpenseSubCategoryId > 0)
            {
               // The filter runs in memory on the DataTable, after the database query.
               DataRow[] rowsToCopy=dt.Select("ExpenseSubCategoryId=" + ExpenseSubCategoryId.ToString());
                // CopyToDataTable throws on an empty sequence, so no matches are handled by
                // substituting an empty table.
                if(rowsToCopy.Length>0)
                {
                    // The copy keeps the original columns and the newest-first order.
                    dt = rowsToCopy.CopyToDataTable();
                }
                else
                    dt = new DataTable();
            }
            // An empty table produces an empty list.
            objEmployeeExpenseClaimList = CommonFunction.ConvertDataTable<EmployeeExpenseClaim>(dt);
            return objEmployeeExpenseClaimList;
        }

        /// <summary>
        /// Sets only the stored file name of one claim, by id.
        /// </summary>
        public void UpdateFileNameTOTable(string FileName, int ExpenseClaimId)
        {
            string cmdText = "UPDATE  PRoll_EmployeeExpenseClaim SET FileName = '" + EscapeSqlValue(FileName) + "'  WHERE  EmployeeExpenseClaimId = " + ExpenseClaimId.ToString();
            SmartOfficePayroll_ExecuteNonQuery(cmdText, "");
        }
        /// <summary>
        /// Deletes a claim after checking that its payroll month is not locked, and returns the
        /// success text whether or not a row was deleted.
        /// </summary>
        public string DeleteEmployeeExpenseClaim(int EmployeeExpenseClaimId)
        {
            try
            {
                OpenConnection();
                #region 
                // Ids of zero or less skip the lock check and go straight to the delete.
                if (EmployeeExpenseClaimId > 0)
                {
                    // GetEmployeeExpenseClaimDetails runs its own OpenConnection and
                    // CloseConnection inside this method's pair.
                    EmployeeExpenseClaim objExpAdd = GetEmployeeExpenseClaimDetails(EmployeeExpenseClaimId);
                    PRoll_MonthManagement PRoll_MonthManagement = new PRoll_MonthManagement();
                    // For an id with no claim, PayrollMonth stays at DateTime.MinValue, and that
                    // value is what the lock check receives.
                    bool IsLocked = PRoll_MonthManagement.IsAttendanceLocked(objExpAdd.PayrollMonth.ToString("yyyy-MM-dd"));
                    if (IsLocked)
                    {
                        return "Month is locked.";
                    }

                }
                #endregion
                // The delete touches only the claim row; the matching
                // Proll_EmployeeExpenseApprover row is not removed here.
                string cmdText = "DELETE FROM  PRoll_EmployeeExpenseClaim WHERE EmployeeExpenseClaimId = " + EmployeeExpenseClaimId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(cmdText, "");
            }
            finally
            {
                CloseConnection();
            }
            // The same text is returned even when no row had this id.
            return "Claim Deleted Successfully.";
        }

        /// <summary>
        /// Adjusts a list of claims for the manager viewing them: sets IsApproved on claims their
        /// role has approved and drops claims a level-based workflow does not yet let them act on;
        /// without an ExpenseClaim workflow the list comes back unchanged.
        /// </summary>
        public List<EmployeeExpenseClaim> GetExpenseClaimEntityApproverStatus(List<EmployeeExpenseClaim> objEmployeeExpenseClaimList, string ManagerId)
        {

            // Same on/off test for multi-approver handling as in ApproveMultiApproverExpenseClaim.
            string str = "select count(*) from ApprovalWorkFlow where WorkFlowType='ExpenseClaim'";

            int ApprovalCount = SmartOfficePayroll_ExecuteScalarInt(str, "");
            if (ApprovalCount > 0)
            {
                // A non-numeric manager id throws ArgumentException here.
                ManagerId = SqlNumber(ManagerId);
                str = "select count(*) from Employees where EmployeeId=" + ManagerId + " and IsCompnayHead=1";
                // Company-head and department-head status belong to the manager and are read once
                // for the whole list.
                bool IsCompHead = SmartOfficePayroll_ExecuteScalarBool(str, "");
                str = "select count(*) from Employees where EmployeeId=" + ManagerId + " and IsDepartmentHead=1";
                bool IsDeptHead = SmartOfficePayroll_ExecuteScalarBool(str, "");

                EmployeeManagement objEM = new EmployeeManagement();

                foreach (EmployeeExpenseClaim objEXC in objEmployeeExpenseClaimList)
                {
                    var EmployeeId = objEXC.EmployeeId.ToString();
                    // The category is looked up per claim, since claims in the list can belong to
                    // different employees.
                    int CategoryId = objEM.GetCategoryIdByEmployeeId(EmployeeId);
                    var ExpenseSubCategoryId = objEXC.ExpenseSubCategoryId.ToString();
                    var InvoiceNumber = objEXC.InvoiceNumber.ToString();
                    var Amount = objEXC.Amount.ToString();
                    var InvoiceDate = objEXC.InvoiceDate.ToString("yyyy-MM-dd");


                    // Workflow rows for the employee's category and for category 0 are both
                    // fetched.
                    str = "select * from ApprovalWorkFlow where WorkFlowType='ExpenseClaim' and CategoryId in (0," + CategoryId.ToString() + ")";

                    DataTable dt = SmartOfficePayroll_ReturnDataTable(str, "");
                    bool IsLevelBasedWorkFlow = false;
                    bool IsPrimaryManager = false;
                    bool IsSecondaryManager = false;
                    bool IsCompanyHead = false;
                    bool IsDepartmentHead = false;
                    bool IsPrimaryMgr = false;
                    bool IsSecondaryMgr = false;
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row returned sets the workflow switches; other matching
                        // rows are not consulted.
                        DataRow drWrk = dt.Rows[0];
                        IsLevelBasedWorkFlow = Convert.ToBoolean(drWrk["IsLevelBasedWorkFlow"]);
                        IsPrimaryManager = Convert.ToBoolean(drWrk["IsPrimaryManager"]);
                        IsSecondaryManager = Convert.ToBoolean(drWrk["IsSecondaryManager"]);
                        IsCompanyHead = Convert.ToBoolean(drWrk["IsCompanyHead"]);
                        IsDepartmentHead = Convert.ToBoolean(drWrk["IsDepartmentHead"]);

                        // Primary and secondary status are per employee, so they are read for each
                        // claim, and only when a workflow row exists.
                        str = "select count(*) from EmployeeReportingManagers where ReportingManagerId=" + ManagerId + " and EmployeeId=" + EmployeeId + " and ManagerLevel='Primary'";
                        IsPrimaryMgr = SmartOfficePayroll_ExecuteScalarBool(str, "");
                        str = "select count(*) from EmployeeReportingManagers where ReportingManagerId=" + ManagerId + " and EmployeeId=" + EmployeeId + " and ManagerLevel='Secondary'";
                        IsSecondaryMgr = SmartOfficePayroll_ExecuteScalarBool(str, "");
                    }

                    // The approver row is found by the same five keys that
                    // ApproveMultiApproverExpenseClaim writes, with Amount in its ToString form.
                    str = "select   * from Proll_EmployeeExpenseApprover where EmployeeId=" + EmployeeId + "  and ExpenseSubCategoryId=" + ExpenseSubCategoryId + " and InvoiceNumber='" + EscapeSqlValue(InvoiceNumber) + "' and Amount='" + Amount.ToString() + "' and InvoiceDate=#" + InvoiceDate + "#";
                    dt = SmartOfficePayroll_ReturnDataTable(str, "");

                    bool IsPrimaryApproved = false;
                    bool IsSecondaryApproved = false;
                    bool IsCompHeadiApproved = false;
                    bool IsDeptIdApproved = false;

                    // Null flags count as not approved; if several rows match, the last one read
                    // decides.
                    foreach (DataRow drApprover in dt.Rows)
                    {
                        IsPrimaryApproved = (drApprover["IsPrimaryManagerApproved"] != DBNull.Value && Convert.ToBoolean(drApprover["IsPrimaryManagerApproved"]));
                        IsSecondaryApproved = (drApprover["IsSecondaryApproved"] != DBNull.Value && Convert.ToBoolean(drApprover["IsSecondaryApproved"]));
                        IsCompHeadiApproved = (drApprover["IsCompanyHeadApproved"] != DBNull.Value && Convert.ToBoolean(drApprover["IsCompanyHeadApproved"]));
                        IsDeptIdApproved = (drApprover["IsDepartmentHeadApproved"] != DBNull.Value && Convert.ToBoolean(drApprover["IsDepartmentHeadApproved"]));

                    }

                    // In a level-based workflow, the first role in the order primary, secondary,
                    // department head, company head that the manager holds decides the outcome, so
                    // a manager who is both primary and secondary is judged only as primary.
                    if (IsLevelBasedWorkFlow == true)
                    {
                        // DeleteStatus 1 removes the claim from the result; continue leaves it
                        // listed with IsApproved unchanged.
                        if (IsPrimaryMgr)
                        {
                            // A primary manager sees the claim only if the workflow uses a primary
                            // step; it shows as approved once IsPrimaryManagerApproved is set.
                            if (IsPrimaryManager == false) { objEXC.DeleteStatus = 1; }
                            else if (IsPrimaryManager == true && IsPrimaryApproved == true) { objEXC.IsApproved = true; }
                            else if (IsPrimaryManager == true && IsPrimaryApproved == false) { continue; }
                        }
                        else if (IsSecondaryMgr)
                        {
                            // For example, when the workflow requires both primary and secondary
                            // managers and the primary has not approved yet, the secondary
                            // manager's list drops the claim until the primary approves.
                            if (IsSecondaryManager == false) { objEXC.DeleteStatus = 1; }
                            else if (IsSecondaryManager == true && IsSecondaryApproved == true) { objEXC.IsApproved = true; }
                            else if (IsSecondaryManager == true && IsSecondaryApproved == false && IsPrimaryManager == true && IsPrimaryApproved == false) { objEXC.DeleteStatus = 1; }
                            else if (IsSecondaryManager == true && IsSecondaryApproved == false) { continue; }
                        }
                        else if (IsDeptHead)
                        {
                            // The department head waits on any required primary or secondary step
                            // still unapproved.
                            if (IsDepartmentHead == false) { objEXC.DeleteStatus = 1; }
                            else if (IsDepartmentHead == true && IsDeptIdApproved == true) { objEXC.IsApproved = true; }
                            else if (IsDepartmentHead == true && IsDeptIdApproved == false && IsPrimaryManager == true && IsPrimaryApproved == false) { objEXC.DeleteStatus = 1; }
                            else if (IsDepartmentHead == true && IsDeptIdApproved == false && IsSecondaryManager == true && IsSecondaryApproved == false) { objEXC.DeleteStatus = 1; }
                            else if (IsDepartmentHead == true && IsDeptIdApproved == false) { continue; }
                        }
                        else if (IsCompHead)
                        {
                            // The company head waits on any required primary, secondary or
                            // department-head step still unapproved.
                            if (IsCompanyHead == false) { objEXC.DeleteStatus = 1; }
                            else if (IsCompanyHead == true && IsCompHeadiApproved == true) { objEXC.IsApproved = true; }
                            else if (IsCompanyHead == true && IsCompHeadiApproved == false && IsPrimaryManager == true && IsPrimaryApproved == false) { objEXC.DeleteStatus = 1; }
                            else if (IsCompanyHead == true && IsCompHeadiApproved == false && IsSecondaryManager == true && IsSecondaryApproved == false) { objEXC.DeleteStatus = 1; }
                            else if (IsCompanyHead == true && IsCompHeadiApproved == false && IsDepartmentHead == true && IsDeptIdApproved == false) { objEXC.DeleteStatus = 1; }
                            else if (IsCompanyHead == true && IsCompHeadiApproved == false) { continue; }
                        }


                    }
                    else
                    {
                        // Without levels, the claim shows as approved when any role the manager
                        // holds has an approval recorded; claims are never dropped on this path.
                        if ((IsPrimaryMgr && IsPrimaryApproved) || (IsSecondaryApproved && IsSecondaryMgr) || (IsCompHeadiApproved && IsCompHead) || (IsDeptIdApproved && IsDeptHead))
                        {
                            objEXC.IsApproved = true;
                        }
                    }


                }

                // Only claims marked with DeleteStatus 1 are removed; IsApproved changes on the
                // remaining objects stay in memory and are not written back.
                objEmployeeExpenseClaimList = objEmployeeExpenseClaimList.Where(obj => obj.DeleteStatus != 1).ToList();
            }
            return objEmployeeExpenseClaimList;
        }

        /// <summary>
        /// Returns the IsApproved value stored on one claim, opening and closing the connection
        /// around the read.
        /// </summary>
        public bool IsExpenseProofApproved(int EmployeeExpenseClaimId)
        {
            try
            {
                OpenConnection();
                bool IsApproved = false;
                string cmdText = "select IsApproved from PRoll_EmployeeExpenseClaim where EmployeeExpenseClaimId = " + EmployeeExpenseClaimId.ToString();
                IsApproved = SmartOfficePayroll_ExecuteScalarBool(cmdText, "");
                return IsApproved;
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
