/*
 * Builds payroll report data for a list of employee ids, and also offers two distance helpers.
 * Each report method turns the id list into a SQL IN clause and runs one or more queries through
 * the inherited SmartOfficePayroll_FillDataTable or SmartOfficePayroll_ExecuteScalarDecimal
 * helpers. The DataSet methods call OpenConnection before querying and call CloseConnection in a
 * finally block, so the connection is released even when a date fails to parse or a query throws.
 * GetFBPBalanceSheet instead computes its rows in code, one per employee and FBP salary head. The
 * distance helpers either call the Google Maps Distance Matrix service or compute a great-circle
 * distance locally.
 */
using TorroTec.Models;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Device.Location;
using System.Device;

namespace TorroTec.DataAccessLayer
{
   public partial class RepotManagement: DatabaseGlobal
    {

        /// <summary>
        /// Trims each comma-separated entry and keeps only entries that parse as an int, so " 3,
        /// x,5" becomes "3,5". Duplicates and order are kept, and null or whitespace input is
        /// returned unchanged.
        /// </summary>
        private static string ToSafeIdList(string ids)
        {
            if (string.IsNullOrWhiteSpace(ids))
                return ids;
            // Splitting on ',' means a trailing comma just yields an empty entry, which fails
            // int.TryParse and is dropped.
            return string.Join(",", ids.Split(',')
                .Select(x => x.Trim())
                .Where(x => { int n; return int.TryParse(x, out n); }));
        }

        /// <summary>
        /// Returns two tables: table 0 holds one row per loan whose RecoverFrom date falls in the
        /// range, and table 1 holds recovery payments. Callers pair them by EmployeeId and LoanId.
        /// </summary>
        public DataSet LoanSummaryReport(string EmployeeIds,string FromDate,string ToDate)
        {
            DataSet dataset = new DataSet();
            try
            {
                OpenConnection();
                // The filtered list is spliced directly into both IN clauses below, so it must be
                // rebuilt before either query string is built.
                EmployeeIds = ToSafeIdList(EmployeeIds);
                DataTable dt = new DataTable();
                DataTable dtEMI = new DataTable();
                // Inner joins drop any loan whose employee has no matching category, company or
                // department row. The dates are parsed with Convert.ToDateTime and rewritten as
                // yyyy-MM-dd inside '#' delimiters, so any string the current culture can parse is
                // accepted.
                string strQuery = @"SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.FatherName, Employees.Grade, Employees.Team, Employees.Location, Employees.EmployementType, Employees.Designation, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, PRoll_Loan.LoanId, PRoll_Loan.LoanName, PRoll_EmployeeLoan.LoanAccountNo, PRoll_EmployeeLoan.LoanIssueDate, PRoll_EmployeeLoan.LoanAmount, PRoll_EmployeeLoan.InterestRate, PRoll_EmployeeLoan.RecoverFrom, PRoll_EmployeeLoan.IsRecoverable, PRoll_EmployeeLoan.LumpSumAmount, PRoll_EmployeeLoan.NoOfInstallement, PRoll_EmployeeLoan.Remarks  FROM ((((Employees INNER JOIN PRoll_EmployeeLoan ON Employees.EmployeeId = PRoll_EmployeeLoan.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_Loan ON PRoll_EmployeeLoan.LoanId = PRoll_Loan.LoanId where Employees.EmployeeId in("+ EmployeeIds + ") "
                    + "and RecoverFrom between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd")+ "#";

                SmartOfficePayroll_FillDataTable(strQuery, "", dt, "");

                // Unlike the loan query, this one has no date filter, so every recorded recovery
                // for these employees is returned, whatever the report range.
                strQuery = "SELECT EmployeeId, LoanId,RecoverMontYear,AmountRecovered FROM  PRoll_ActualEmployeeLoanPaymentDetails where EmployeeId in (" + EmployeeIds + ")";

                SmartOfficePayroll_FillDataTable(strQuery, "", dtEMI, "");
                dataset.Tables.Add(dt);
                dataset.Tables.Add(dtEMI);

                return dataset;
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns four tables in this order: actual earnings merged with additional earnings and
        /// approved FBP payouts, all salary heads, present days, and net earnings. The caller
        /// relies on this order.
        /// </summary>
        public DataSet EarningReport(string EmployeeIds, string FromDate, string ToDate)
        {
            DataSet dataset = new DataSet();
            try
            {
                OpenConnection();
                EmployeeIds = ToSafeIdList(EmployeeIds);
                MasterCompanyManagement mcmanagement = new MasterCompanyManagement();
                int salaryHeadId = mcmanagement.GetMasterCompanyDetails().GratuitySalaryHeadId;
                SalaryHeadManagement shMangement = new SalaryHeadManagement();
                string salaryheadName = shMangement.GetSalaryHeadNameBySalaryHeadId(salaryHeadId);

                DataTable dt = new DataTable();
                DataTable dtAdditional = new DataTable();
                DataTable dtAll = new DataTable();
                DataTable dtpresentDays = new DataTable();
                DataTable dtNetEarning = new DataTable();
                DataTable dtFbp = new DataTable();

                // Actual earning heads for each month in the range, one row per employee, month
                // and head. The inner joins to company, category and department exclude employees
                // missing any of those rows.
                string strQuery = @"SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Location, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM ((((Employees INNER JOIN PRoll_EmployeeActualEarningSalaryHeads ON Employees.EmployeeId = PRoll_EmployeeActualEarningSalaryHeads.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                    " where Employees.EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataTable(strQuery, "", dt, "");


                // Additional earnings are aliased to SalaryHeadAmount, SalaryHeadId and
                // SalaryHeadName so their columns match the first query. Their SalaryHeadId values
                // are AdditionalEarningId values, not ids from PRoll_SalaryHeads.
                strQuery = @"SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Location, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName,PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear, PRoll_ActualEmployeeAdditionalEarning.Amount as SalaryHeadAmount,  PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId as SalaryHeadId,PRoll_AdditionalEarning.AdditionalEarningName as SalaryHeadName FROM ((((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_ActualEmployeeAdditionalEarning ON Employees.EmployeeId = PRoll_ActualEmployeeAdditionalEarning.EmployeeId) INNER JOIN PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId " +
                    " where Employees.EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataTable(strQuery, "", dtAdditional, "");
                // Neither table has a primary key, so Merge appends the additional rows to dt
                // rather than matching and updating existing rows.
                dt.Merge(dtAdditional);


                // Unfiltered list of every salary head, returned as table 1 so the caller can look
                // up head names and ids.
                strQuery = " select * from PRoll_SalaryHeads ";
                SmartOfficePayroll_FillDataTable(strQuery, "", dtAll, "");

                // Present days and net earnings are filtered only by employee, not by the date
                // range.
                strQuery = "select * from PRoll_EmployeeActualPresentDays where EmployeeId in (" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(strQuery, "", dtpresentDays, "");

                strQuery = "select * from PRoll_EmployeeNetEarnings where EmployeeId in (" + EmployeeIds + ")";
                SmartOfficePayroll_FillDataTable(strQuery, "", dtNetEarning, "");

                try
                {
                    // The query is written against the proof submission table, but the Replace on
                    // the next line swaps every occurrence of that name, including the join and
                    // the column qualifiers. As a result, the rows actually come from
                    // PRoll_FBPMonthlyPaidProofDetails.
                    strQuery = @"SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Location, Employees.Grade, Employees.Team, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Employees.EmployementType, Companies.CompanySName, Departments.DepartmentSName, Categories.CategorySName, PRoll_FBPEmployeeProfSubmissionDetails.PaidInMonth as SalaryMonthYear, PRoll_FBPEmployeeProfSubmissionDetails.SubmittedProffAmount as SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM ((((Employees INNER JOIN PRoll_FBPEmployeeProfSubmissionDetails ON Employees.EmployeeId = PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryHeads ON PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                               " where Employees.EmployeeId in (" + EmployeeIds + ") and PaidInMonth between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and IsApproved='true'";
                    // PaidInMonth is exposed as SalaryMonthYear and SubmittedProffAmount as
                    // SalaryHeadAmount, so these rows line up with dt's columns for the merge.
                    SmartOfficePayroll_FillDataTable(strQuery.Replace("PRoll_FBPEmployeeProfSubmissionDetails","PRoll_FBPMonthlyPaidProofDetails"), "", dtFbp, "");                    
                    // If this block throws, the exception is caught and the DataSet is still
                    // returned, just without FBP rows in table 0.
                    dt.Merge(dtFbp);
                }
                catch (Exception) { }



                // dtFbp and dtAdditional are not added on their own, because their rows already
                // live in dt.
                dataset.Tables.Add(dt);
                dataset.Tables.Add(dtAll);
                dataset.Tables.Add(dtpresentDays);
                dataset.Tables.Add(dtNetEarning);

                return dataset;
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns the first driving distance reported by the Distance Matrix service, in miles, or
        /// 0 when the status is not OK or no distance element exists. The origin and destination
        /// are placed into the URL query string unchanged.
        /// </summary>
        public double GetDrivingDistanceInMiles(string origin, string destination)
        {
            string url = "https://maps.googleapis.com/maps/api/distancematrix/xml?origins=" + origin + "&destinations=" + destination + "&mode=driving&sensor=false&language=en-EN&units=imperial&key=YOUR_GOOGLE_MAPS_API_KEY";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // Get the response.  
            WebResponse response = request.GetResponse();
            // Get the stream containing content returned by the server.  
            Stream dataStream = response.GetResponseStream();

            // Open the stream using a StreamReader for easy access.  
            StreamReader reader = new StreamReader(dataStream);


            // Read the content.  
            string responseFromServer = reader.ReadToEnd();

            // Clean up the streams.  
            response.Close();
            // Setting XmlResolver to null stops the parser from resolving any external DTD or
            // entity that the response refers to.
            XmlDocument xmlDOM = new XmlDocument();
            xmlDOM.XmlResolver = null;
            xmlDOM.LoadXml(responseFromServer);
            // Only the first status element is checked. Reading ChildNodes[0] throws if that
            // element is missing or empty.
            if (xmlDOM.GetElementsByTagName("status")[0].ChildNodes[0].InnerText == "OK")
            {
                XmlNodeList list2 = xmlDOM.GetElementsByTagName("distance");
                if (list2.Count == 0)
                    return 0;
                return Convert.ToDouble(list2[0].ChildNodes[1].InnerText.Replace(" mi", ""));
            }
            else
                return 0;
        }

        /// <summary>
        /// Despite the method name, the result is in kilometres: GetDistanceTo returns metres,
        /// which are divided by 1000 and rounded to two decimals, so 12345.678 m becomes 12.35.
        /// Latitudes outside ±90 or longitudes outside ±180 make the GeoCoordinate constructor
        /// throw.
        /// </summary>
        public double GetDistanceBetweenPoints(double lat1, double long1, double lat2, double long2)
        {
            GeoCoordinate pin1 = new GeoCoordinate(lat1, long1);
            GeoCoordinate pin2 = new GeoCoordinate(lat2, long2);
            double distance = pin1.GetDistanceTo(pin2);
            distance = Math.Round(distance / 1000.0, 2); ;
            return distance;
        }

        public DataTable GetFBPBalanceSheet(string EmployeeIds,string PayrollMonth)
        {
            // One output row per employee per FBP salary head. The column order here must match
            // the argument order of Reports.Rows.Add below.
            DataTable Reports = new DataTable();
            Reports.Columns.Add("EmployeeCode", typeof(string));
            Reports.Columns.Add("EmployeeName", typeof(string));
            Reports.Columns.Add("FBPHeadName", typeof(string));
            Reports.Columns.Add("TotalYearlyLimit", typeof(decimal));
            Reports.Columns.Add("TotalFBPEarnedTillNow", typeof(decimal));
            Reports.Columns.Add("InvoiceSubmittedTilNow", typeof(decimal));
            Reports.Columns.Add("AmontReleaseTillNow", typeof(decimal));
            Reports.Columns.Add("InvoiceSubmittedCurrentMonth", typeof(decimal));
            Reports.Columns.Add("TotalPayableCurrentMonth", typeof(decimal));


            // Sums run from the start of the financial year that contains PayrollMonth up to and
            // including PayrollMonth.
            string fromdate = CommonFunction.GetFinancialYearBeginDate(PayrollMonth);
            DateTime enddate = CommonFunction.GetFinancialYearEndDateByMonth_DateTime(PayrollMonth);
            // The month difference minus one counts the months still to come after the payroll
            // month. For example, a difference of 3 gives 2, and a difference of 0 would give -1,
            // which is clamped to 0 below.
            int noofmonths = CommonFunction.DateDiff_int(DateInterval.Month, Convert.ToDateTime(PayrollMonth), enddate)-1;
            if (noofmonths < 0)
                noofmonths = 0;

            // Heads flagged IsFBP=1 are loaded once and reused for every employee.
            string strQuery = "Select * from Proll_Salaryheads where IsFBP=1";
            DataTable dtFBP = SmartOfficePayroll_FillDataTable(strQuery, "");            
            // EmployeeIds is not passed through ToSafeIdList here; a non-numeric entry makes
            // Convert.ToInt32 throw, while blank entries are skipped.
            foreach (string empid in EmployeeIds.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(empid))
                {
                    EmployeeManagement emanager = new EmployeeManagement();
                    Employee emp = emanager.GetEmployeeDetails(Convert.ToInt32(empid));
                    foreach (DataRow dr in dtFBP.Rows)
                    {

                        string fbpHeadName = dr["SalaryHeadName"].ToString();
                        string salaryheadid = dr["SalaryHeadId"].ToString();
                        decimal TotalYearlyLimit = 0;
                        decimal TotalFBPEarnedTillNow = 0;
                        strQuery = "SELECT     sum(FBPAmount)   FROM  PRoll_EmployeeEarnedFBPMonthWise where SalaryMonthYear between '" + fromdate + "' and '" + PayrollMonth + "' and   EmployeeId=" + empid + " and SalaryHeadId=" + salaryheadid;
                        TotalFBPEarnedTillNow = SmartOfficePayroll_ExecuteScalarDecimal(strQuery, "");

                        decimal taxableamt = 0;
                        // The current month's theoretical rate for this head is assumed to repeat
                        // for each remaining month of the year.
                        strQuery = "SELECT     SalaryHeadAmount   FROM  PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where SalaryMonthYear ='" + PayrollMonth + "' and   EmployeeId=" + empid + " and SalaryHeadId=" + salaryheadid;
                        taxableamt = SmartOfficePayroll_ExecuteScalarDecimal(strQuery, "");
                        taxableamt = taxableamt * noofmonths;

                        // Projected yearly limit equals what has been earned so far plus the
                        // projected remainder. For example, 6000 earned plus a rate of 1000 times
                        // 5 remaining months gives 11000.
                        TotalYearlyLimit = TotalFBPEarnedTillNow + taxableamt;

                        decimal InvoiceSubmittedTilNow = 0;
                        // Approved proofs submitted from the start of the financial year through
                        // PayrollMonth, compared with the month strings as plain quoted literals
                        // rather than '#' dates.
                        strQuery = "SELECT     sum(SubmittedProffAmount)   FROM  PRoll_FBPEmployeeProfSubmissionDetails where PaidInMonth between '" + fromdate + "' and '" + PayrollMonth + "' and   EmployeeId=" + empid + " and IsApproved=1 and SalaryHeadId=" + salaryheadid;
                        InvoiceSubmittedTilNow = SmartOfficePayroll_ExecuteScalarDecimal(strQuery, "");

                        decimal AmontReleaseTillNow = 0;
                        // Same filters as the submission total, but read from the monthly paid
                        // table; this becomes the released amount.
                        strQuery = "SELECT     sum(SubmittedProffAmount)   FROM  PRoll_FBPMonthlyPaidProofDetails where PaidInMonth between '" + fromdate + "' and '" + PayrollMonth + "' and   EmployeeId=" + empid + " and IsApproved=1 and SalaryHeadId=" + salaryheadid;
                        AmontReleaseTillNow = SmartOfficePayroll_ExecuteScalarDecimal(strQuery, "");


                        decimal InvoiceSubmittedCurrentMonth = 0;
                        // The current-month columns reuse the two tables above, matched on
                        // PaidInMonth equal to PayrollMonth only.
                        strQuery = "SELECT     sum(SubmittedProffAmount)   FROM  PRoll_FBPEmployeeProfSubmissionDetails where PaidInMonth = '" + PayrollMonth + "' and   EmployeeId=" + empid + " and IsApproved=1 and SalaryHeadId=" + salaryheadid;
                        InvoiceSubmittedCurrentMonth = SmartOfficePayroll_ExecuteScalarDecimal(strQuery, "");

                        decimal TotalPayableCurrentMonth = 0;
                        strQuery = "SELECT     sum(SubmittedProffAmount)   FROM  PRoll_FBPMonthlyPaidProofDetails where PaidInMonth ='" + PayrollMonth + "' and   EmployeeId=" + empid + " and IsApproved=1 and SalaryHeadId=" + salaryheadid;
                        TotalPayableCurrentMonth = SmartOfficePayroll_ExecuteScalarDecimal(strQuery, "");


                        Reports.Rows.Add(
                           emp.EmployeeCode,
                           emp.EmployeeName,
                           fbpHeadName,
                           TotalYearlyLimit,
                            TotalFBPEarnedTillNow,
                            InvoiceSubmittedTilNow,
                            AmontReleaseTillNow,
                            InvoiceSubmittedCurrentMonth,
                            TotalPayableCurrentMonth
                            );


                    }
                }
            }
            return Reports;
        }
        /// <summary>
        /// Returns a single table that joins present-day rows in the date range to each employee's
        /// name and code.
        /// </summary>
        public DataSet PayandPresentDayReport(string EmployeeIds, string FromDate, string ToDate)
        {
            DataSet dataset = new DataSet();
            try
            {
                OpenConnection();
                EmployeeIds = ToSafeIdList(EmployeeIds);

                DataTable dt = new DataTable();
                // Because of the inner join, present-day rows whose EmployeeId has no matching
                // employee row are left out.
                string strQuery = @"SELECT Employees.EmployeeName, Employees.EmployeeCode, PRoll_EmployeeActualPresentDays.* FROM Employees INNER JOIN PRoll_EmployeeActualPresentDays ON Employees.EmployeeId = PRoll_EmployeeActualPresentDays.EmployeeId " +
                    " where Employees.EmployeeId in (" + EmployeeIds + ") and SalaryMonthYear between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataTable(strQuery, "", dt, "");

                dataset.Tables.Add(dt);
                return dataset;
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns theoretical fixed earning rates for the date range as table 0 and all salary
        /// heads as table 1. The four listed SalaryHeadIds are excluded from table 0.
        /// </summary>
        public DataSet TheoriticalReport(string EmployeeIds, string FromDate, string ToDate)
        {
            DataSet dataset = new DataSet();
            try
            {
                OpenConnection();
                EmployeeIds = ToSafeIdList(EmployeeIds);
                DataTable dt = new DataTable();
                DataTable dtAll = new DataTable();
                // Categories is joined but none of its columns are selected, so its only effect is
                // to drop employees without a matching category row.
                string strQuery = @"SELECT     Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Departments.DepartmentSName, Employees.Grade, Employees.Team, 
                      Employees.Location, Employees.EmployementType, Employees.Designation,Employees.Gender,Employees.DOJ,Employees.PFNO,Employees.ESINO,Employees.FatherName, Companies.CompanySName, 
                      PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, 
                      PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM   ((((      Employees INNER JOIN
                      Companies ON Employees.CompanyId = Companies.CompanyId ) INNER JOIN
                      Categories ON Employees.CategoryId = Categories.CategoryId ) INNER JOIN
                      Departments ON Employees.DepartmentId = Departments.DepartmentId ) INNER JOIN
                      PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails ON 
                      Employees.EmployeeId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId  ) INNER JOIN
                      PRoll_SalaryHeads ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId in (" + EmployeeIds + ") " +
                    "AND PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear BETWEEN #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and PRoll_SalaryHeads.SalaryHeadId not in(2,14,15,22)";

                SmartOfficePayroll_FillDataTable(strQuery, "", dt, "");

                // The full head list is returned unfiltered, so it also includes the heads
                // excluded from table 0.
                strQuery = "select * from PRoll_SalaryHeads";
                SmartOfficePayroll_FillDataTable(strQuery, "", dtAll, "");

                dataset.Tables.Add(dt);
                dataset.Tables.Add(dtAll);

                return dataset;
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
