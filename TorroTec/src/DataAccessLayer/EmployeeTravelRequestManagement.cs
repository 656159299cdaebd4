/*
 * Stores and queries employee travel requests in the Proll_EmployeeTravelRequest table, joining to
 * Employees for code and name. Dates are written as #-delimited literals. Caller-supplied date
 * strings pass through SqlDate, and employee ID lists through SqlIdList, before being spliced in.
 * A request is inserted with IsApproved 0 and is later changed by UpdateEmployeeTravelRequest,
 * which records who decided it and when. Once IsApproved is 1, DeleteEmployeeTravelRequest refuses
 * to remove it. AddEmployeeTravelRequest signals rule violations by throwing an Exception with a
 * user-facing message, while the other writers return message strings, including the refusal in
 * the delete method.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTravelRequestManagement : DatabaseGlobal
    {
        /// <summary>
        /// Add Employee Trip
        /// </summary>
        public string AddEmployeeTravelRequest(EmployeeTravelRequest objEmployeeTravelRequest)
        {
            try
            {
                OpenConnection();
                // Flags any existing trip of this employee whose range overlaps the new range,
                // including a stored trip lying wholly inside the new range.
                string query =
                "Select count(*) from Proll_EmployeeTravelRequest where EmployeeId=" + objEmployeeTravelRequest.EmployeeId + " and (TripFromDate <= #" + SqlDate(objEmployeeTravelRequest.TripToDate) + "# and TripToDate >= #" + SqlDate(objEmployeeTravelRequest.TripFromDate) + "#)";
                int TravelRequestCount = SmartOfficePayroll_ExecuteScalarInt(query);
                if (TravelRequestCount > 0)
                {
                    throw new Exception("Trip is already exists between the given date.");
                }
                // This order check runs only after the overlap query. With reversed dates, an
                // overlap exception can therefore be thrown first instead of this one. The
                // comparison uses .Date, so the times of day are ignored.
                if (Convert.ToDateTime(objEmployeeTravelRequest.TripFromDate).Date > Convert.ToDateTime(objEmployeeTravelRequest.TripToDate).Date)
                {
                    throw new Exception("Trip from date cannot be greater than trip todate.");
                }

                // Trip dates are stored without a time, while AppliedOn keeps the current time to
                // the second. IsApproved starts at 0. ApprovedDeclineOn gets a fixed constant,
                // which UpdateEmployeeTravelRequest later overwrites with the real decision time.
                // EstimatePrice is inserted inside quotes without passing through EscapeSqlValue.
                string insertQuery = @"INSERT INTO PRoll_EmployeeTravelRequest (EmployeeId, TripName,TripFromDate, TripToDate, TripDescription, IsApproved, AppliedOn, ApprovedDeclineOn,MOT,EstimatePrice,EstimateFileName)" +
                                         "  Values ( " + objEmployeeTravelRequest.EmployeeId + ",'" + EscapeSqlValue(objEmployeeTravelRequest.TripName) +
                                         "',#" + Convert.ToDateTime(objEmployeeTravelRequest.TripFromDate).ToString("yyyy-MM-dd") +
                                         "#,#" + Convert.ToDateTime(objEmployeeTravelRequest.TripToDate).ToString("yyyy-MM-dd") +
                                         "#,'" + EscapeSqlValue(objEmployeeTravelRequest.TripDescription) + "',0,#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
                                         "#,#" + "1900-01-01#,'" + EscapeSqlValue(objEmployeeTravelRequest.MOT) +
                                         "','" + objEmployeeTravelRequest.EstimatePrice + "','" + EscapeSqlValue(objEmployeeTravelRequest.EstimateFileName) + "')";
                SmartOfficePayroll_ExecuteNonQuery(insertQuery);
                return "Trip Request Added Successfully.";
            }
            finally
            {
                CloseConnection();
            }

        }
        /// <summary>
        /// Finds a request by employee and exact start date. Two trips of one employee with the
        /// same start date would overlap, so AddEmployeeTravelRequest rejects the second. This
        /// lookup therefore meets at most one row for requests that were added through that method.
        /// </summary>
        public int GetEmployeeTravelRequestID(EmployeeTravelRequest objEmployeeTravelRequest)
        {
            try
            {
                OpenConnection();
                string query = "Select EmployeeTravelRequestID from PRoll_EmployeeTravelRequest where " +
                                         " EmployeeId=" + objEmployeeTravelRequest.EmployeeId + " and TripFromDate=#" + Convert.ToDateTime(objEmployeeTravelRequest.TripFromDate).ToString("yyyy-MM-dd") + "#";
                return SmartOfficePayroll_ExecuteScalarInt(query);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Update Employee Trip
        /// </summary>
        public string UpdateEmployeeTravelRequest(EmployeeTravelRequest objEmployeeTravelRequest)
        {
            try
            {
                OpenConnection();
                // Changes only the approval fields (IsApproved, ApprovedBy and ApprovedDeclineOn),
                // keyed by EmployeeTravelRequestID. The trip dates and description are left
                // unchanged.
                string query = "UPDATE  Proll_EmployeeTravelRequest SET IsApproved = '" + objEmployeeTravelRequest.IsApproved +
                                          "', ApprovedBy= '" + EscapeSqlValue(objEmployeeTravelRequest.ApprovedBy) +
                                         "', ApprovedDeclineOn = #" + Convert.ToDateTime(objEmployeeTravelRequest.ApprovedDeclineOn).ToString("yyyy-MM-dd HH:mm:ss") +
                                         "#  WHERE  EmployeeTravelRequestID = " + objEmployeeTravelRequest.EmployeeTravelRequestID;
                SmartOfficePayroll_ExecuteNonQuery(query);
                return "Travel Request Updated Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Get Employee TravelRequest Details
        /// </summary>
        public EmployeeTravelRequest GetEmployeeTravelRequestDetails(int EmployeeTravelRequestID)
        {
            DataSet dsEmployeeTravelRequest = new DataSet();
            // An EmployeeTravelRequestID of 0 in the result means that no request with that ID was
            // found.
            EmployeeTravelRequest objEmployeeTravelRequest = new EmployeeTravelRequest { EmployeeTravelRequestID = 0 };
            try
            {
                OpenConnection();

                string queryString = " SELECT Proll_EmployeeTravelRequest.*,Employees.EmployeeCode,Employees.EmployeeName FROM " +
                                           " Proll_EmployeeTravelRequest inner join employees on Proll_EmployeeTravelRequest.Employeeid=Employees.EmployeeId WHERE " +
                                           " EmployeeTravelRequestID = " + EmployeeTravelRequestID;

                SmartOfficePayroll_FillDataset(queryString, "", dsEmployeeTravelRequest);

                // The connection is closed as soon as the data set is filled, before the row is
                // copied. The finally block calls CloseConnection again.
                CloseConnection();

                if (dsEmployeeTravelRequest.Tables[0].Rows.Count > 0)
                {
                    // IDs are read as 32-bit integers.
                    objEmployeeTravelRequest.EmployeeTravelRequestID = Convert.ToInt32(dsEmployeeTravelRequest.Tables[0].Rows[0]["EmployeeTravelRequestId"]);
                    objEmployeeTravelRequest.EmployeeId = Convert.ToInt32(dsEmployeeTravelRequest.Tables[0].Rows[0]["EmployeeId"]);
                    objEmployeeTravelRequest.EmployeeCode = Convert.ToString(dsEmployeeTravelRequest.Tables[0].Rows[0]["EmployeeCode"]);
                    objEmployeeTravelRequest.EmployeeName = Convert.ToString(dsEmployeeTravelRequest.Tables[0].Rows[0]["EmployeeName"]);
                    objEmployeeTravelRequest.IsApproved = Convert.ToInt16(dsEmployeeTravelRequest.Tables[0].Rows[0]["IsApproved"]);
                    objEmployeeTravelRequest.ApprovedBy = Convert.ToString(dsEmployeeTravelRequest.Tables[0].Rows[0]["ApprovedBy"]);
                    // Dates are returned as dd-MMM-yyyy text, so month names follow the current
                    // culture. AddEmployeeTravelRequest and UpdateEmployeeTravelRequest turn such
                    // strings back into dates with Convert.ToDateTime.
                    objEmployeeTravelRequest.TripFromDate = Convert.ToDateTime(dsEmployeeTravelRequest.Tables[0].Rows[0]["TripFromDate"]).ToString("dd-MMM-yyyy");
                    objEmployeeTravelRequest.TripToDate = Convert.ToDateTime(dsEmployeeTravelRequest.Tables[0].Rows[0]["TripToDate"]).ToString("dd-MMM-yyyy");
                    objEmployeeTravelRequest.TripDescription = Convert.ToString(dsEmployeeTravelRequest.Tables[0].Rows[0]["TripDescription"]);
                    objEmployeeTravelRequest.AppliedOn = Convert.ToDateTime(dsEmployeeTravelRequest.Tables[0].Rows[0]["AppliedOn"]).ToString("dd-MMM-yyyy");
                    objEmployeeTravelRequest.ApprovedDeclineOn = Convert.ToDateTime(dsEmployeeTravelRequest.Tables[0].Rows[0]["ApprovedDeclineOn"]).ToString("dd-MMM-yyyy");
                }
            }
            finally
            {
                dsEmployeeTravelRequest.Dispose();
                CloseConnection();
            }
            return objEmployeeTravelRequest;
        }

        /// <summary>
        /// Get Employee Travel Request DataTable
        /// </summary>
        public DataTable GetEmployeeTravelRequestsDataTable(string EmployeeIds)
        {
            DataTable dtEmployeeTravelRequest = new DataTable();
            try
            {
                OpenConnection();

                string queryString = "SELECT  Proll_EmployeeTravelRequest.*,Employees.EmployeeCode, Employees.EmployeeName FROM Proll_EmployeeTravelRequest inner join Employees on Proll_EmployeeTravelRequest.EmployeeId=Employees.EmployeeId";
                // A null, empty or whitespace ID list leaves the query unfiltered, so every
                // employee's requests are returned. In either case the rows are returned in no set
                // order.
                if (!string.IsNullOrWhiteSpace(EmployeeIds))
                    queryString = "SELECT  Proll_EmployeeTravelRequest.*,Employees.EmployeeCode, Employees.EmployeeName FROM Proll_EmployeeTravelRequest inner join Employees on Proll_EmployeeTravelRequest.EmployeeId=Employees.EmployeeId where Employees.EmployeeId in (" + SqlIdList(EmployeeIds) + ")";
                SmartOfficePayroll_FillDataTable(queryString, "", dtEmployeeTravelRequest);


            }
            finally
            {
                CloseConnection();
            }
            // The table is returned undisposed, so the caller owns it.
            return dtEmployeeTravelRequest;
        }

        /// <summary>
        /// Get Employee Travel Request
        /// </summary>
        public List<EmployeeTravelRequest> GetEmployeeTravelRequest(string EmployeeIds, string TripFromDate = "", string TripToDate = "")
        {
            DataSet dsEmployeeTravelRequest = new DataSet();
            List<EmployeeTravelRequest> lstEmployeeTravelRequest = new List<EmployeeTravelRequest>();
            try
            {
                OpenConnection();
                string criteria = "";
                // A date filter is built only when TripFromDate is non-blank. A trip matches when
                // either its start date or its end date falls inside the window. For a window from
                // day 10 to day 20, a trip from day 5 to day 12 matches through its end date, and
                // a trip from day 15 to day 25 matches through its start date.
                if (!string.IsNullOrWhiteSpace(TripFromDate))
                    criteria = "(TripFromDate between #" + SqlDate(TripFromDate) + "# and #" + SqlDate(TripToDate) + "# or TripToDate between #" + SqlDate(TripFromDate) + "# and #" + SqlDate(TripToDate) + "#)";

                string queryString = "SELECT  Proll_EmployeeTravelRequest.*,Employees.EmployeeCode, Employees.EmployeeName FROM Proll_EmployeeTravelRequest inner join Employees on Proll_EmployeeTravelRequest.EmployeeId=Employees.EmployeeId order by TripFromDate Desc";
                if (!string.IsNullOrWhiteSpace(criteria))
                    queryString = "SELECT  Proll_EmployeeTravelRequest.*,Employees.EmployeeCode, Employees.EmployeeName FROM Proll_EmployeeTravelRequest inner join Employees on Proll_EmployeeTravelRequest.EmployeeId=Employees.EmployeeId where " + criteria + " order by TripFromDate Desc";
                // Four query shapes arise: no filter, date filter only, employee filter only, or
                // both filters joined with and. The employee-only query carries no order by
                // clause, while the other three order by TripFromDate descending.
                if (!string.IsNullOrWhiteSpace(EmployeeIds))
                {
                    queryString = "SELECT  Proll_EmployeeTravelRequest.*,Employees.EmployeeCode, Employees.EmployeeName FROM Proll_EmployeeTravelRequest inner join Employees on Proll_EmployeeTravelRequest.EmployeeId=Employees.EmployeeId where Employees.EmployeeId in (" + SqlIdList(EmployeeIds) + ")";
                    if (!string.IsNullOrWhiteSpace(criteria))
                        queryString = "SELECT  Proll_EmployeeTravelRequest.*,Employees.EmployeeCode, Employees.EmployeeName FROM Proll_EmployeeTravelRequest inner join Employees on Proll_EmployeeTravelRequest.EmployeeId=Employees.EmployeeId where Employees.EmployeeId in (" + SqlIdList(EmployeeIds) + ") and " + criteria + "  order by TripFromDate Desc";
                }
                SmartOfficePayroll_FillDataset(queryString, "", dsEmployeeTravelRequest);

                // The rows of the first table are turned into request objects by
                // CommonFunction.ConvertDataTable.
                lstEmployeeTravelRequest = CommonFunction.ConvertDataTable<EmployeeTravelRequest>(dsEmployeeTravelRequest.Tables[0]);
            }
            finally
            {
                dsEmployeeTravelRequest.Dispose();
                CloseConnection();
            }
            return lstEmployeeTravelRequest;
        }

        /// <summary>
        /// Delete Employee Travel Request
        /// </summary>        
        public string DeleteEmployeeTravelRequest(int EmployeeTravelRequestID)
        {
            try
            {
                OpenConnection();

                // Only IsApproved equal to 1 blocks deletion. Any other value, including the 0 set
                // when the request is added, allows the row to be removed.
                string queryString = "select count(*) FROM  PRoll_EmployeeTravelRequest WHERE EmployeeTravelRequestID = " + EmployeeTravelRequestID + " and IsApproved=1";

                int TravelRequestCount = SmartOfficePayroll_ExecuteScalarInt(queryString);
                if (TravelRequestCount > 0)
                    return "Travel request cannot be deleted, Since it is already approved.";
                else
                {
                    queryString = "DELETE FROM  PRoll_EmployeeTravelRequest WHERE EmployeeTravelRequestID = " + EmployeeTravelRequestID;

                    SmartOfficePayroll_ExecuteNonQuery(queryString);
                }
            }
            finally
            {
                CloseConnection();
            }
            // This message is also returned when no row has the given ID, since the delete affects
            // nothing and raises no error.
            return "Travel Request Deleted Successfully.";
        }

        /// <summary>
        /// Removes every # and ' character so that the value cannot close the surrounding date
        /// delimiters. For example, "a#b'c" becomes "abc". A null stays null.
        /// </summary>
        private static string SqlDate(string value)
        {
            return value == null ? null : value.Replace("#", "").Replace("'", "");
        }

        /// <summary>
        /// Keeps only digits, commas and whitespace, so the result can only form a list for the IN
        /// clause. For example, "12, 7;x" becomes "12, 7".
        /// </summary>
        private static string SqlIdList(string value)
        {
            if (value == null)
                return null;
            StringBuilder builder = new StringBuilder();
            foreach (char c in value)
            {
                if (char.IsDigit(c) || c == ',' || char.IsWhiteSpace(c))
                    builder.Append(c);
            }
            return builder.ToString();
        }

    }
}
