/*
 * Sums leave days taken, applied for or credited for one employee and leave type over a calendar
 * year, a date span or the attendance year, reads leave balances, and loads single leave, overtime
 * and comp-off entries into objects. Most sums build an Access SQL query with #-delimited date
 * literals from the string arguments, read the matching EmployeeLeaveEntries rows, add
 * CommonFunction.GetLeaveDays for the row's dates and LeaveStatus, and subtract the row's
 * betweendayscount, taken as 0 when null. The attendance-year methods read AttendanceYearStartOn
 * from MasterSettings through SettingsDAL and use only its month: the span runs from the 1st of
 * that month for one year less a day. Balance methods read EmployeesLeavesBalance instead of
 * summing entries. The methods keep no state between calls; each opens its own query through the
 * base class helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ralroNor.ClassObj;
using System.Data.OleDb;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Walks each approved entry day by day instead of calling GetLeaveDays. A row is fetched
        /// when either end lies in the calendar year, and only days whose year equals year add
        /// LeaveStatus. Example: an entry from 2023-12-30 to 2024-01-02 with LeaveStatus 0.5 and
        /// year "2024" adds Jan 1 and Jan 2, so 1.0, then subtracts its betweendayscount.
        /// </summary>
        public double GetEmployeeLeaveEntryCountByYear(string EmployeeId, string LeaveTypeId, string year)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            sqlTxt = "SELECT LeaveDate,ToDate,LeaveStatus,betweendayscount FROM EmployeeLeaveEntries WHERE ((LeaveDate between #" + year + "-01-01# and #" + year + "-12-31#) or (ToDate between #" + year + "-01-01# and #" + year + "-12-31#) ) and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=true";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                DateTime dtfrom = Convert.ToDateTime(drw["LeaveDate"]);
                DateTime dtTo = Convert.ToDateTime(drw["ToDate"]);
                double sts = Convert.ToDouble(drw["LeaveStatus"]);
                // Compares dates only, so the time parts are ignored; an entry whose LeaveDate is
                // after its ToDate adds nothing here.
                while (dtfrom.Date <= dtTo.Date)
                {
                    if (dtfrom.Year == Convert.ToInt16(year))
                    {
                        leaveBalance += sts;
                    }
                    dtfrom = dtfrom.AddDays(1);
                }
                // The whole betweendayscount is subtracted once per row, even when only part of
                // the entry falls in the year.
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }
        /// <summary>
        /// No approval condition, so approved, pending and declined entries all count. Only
        /// LeaveDate is tested: an entry starting in the year counts in full, including days in the
        /// next year, and one starting the year before is left out.
        /// </summary>
        public double GetEmployeeAppliedLeaveCountByYear(string EmployeeId, string LeaveTypeId, string year)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            // Between is inclusive at both ends; year "2024" gives #2024-01-01# and #2024-12-31#.
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate between #" + year + "-01-01# and #" + year + "-12-31# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId;
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }
        /// <summary>
        /// Counts approved entries whose start falls from Jan 1 of year up to an end chosen from
        /// today. For a year before the current one the end is Dec 31; otherwise it is today's
        /// month and day in that year. Example: on 2024-03-05, year "2024" ends at #2024-3-5#, year
        /// "2023" at #2023-12-31#.
        /// </summary>
        public double GetEmployeeAvailedLeaveCountByYear(string EmployeeId, string LeaveTypeId, string year)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate between #" + year + "-01-01# and #" + year + "-" + (Convert.ToInt16(year) < System.DateTime.Now.Year ? "12-31" : System.DateTime.Now.Month.ToString() + "-" + System.DateTime.Now.Day.ToString()) + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=true";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }

        /// <summary>
        /// Selects by LeaveApplicationStatus rather than IsApproved: rows with "Approved" or an
        /// empty string count, while a null status matches neither value. FromDate and ToDate are
        /// pasted unchanged between #...#, so they must be text Access reads as dates; only
        /// LeaveDate is tested against them.
        /// </summary>
        public double GetEmployeeLeaveCountByDate(string EmployeeId, string LeaveTypeId, string FromDate, string ToDate)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate between #" + FromDate + "# and #" + ToDate + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveApplicationStatus in('Approved','')";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }

        /// <summary>
        /// Same span test as GetEmployeeLeaveCountByDate, but filtered on IsApproved=1 instead of
        /// the application status.
        /// </summary>
        public double GetEmployeeAvailLeaveCountByDate(string EmployeeId, string LeaveTypeId, string FromDate, string ToDate)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate between #" + FromDate + "# and #" + ToDate + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=1";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }

        /// <summary>
        /// Passes LeaveDate as both start and end to GetLeaveDays, so ToDate plays no part in the
        /// count of a row, only in which rows exist.
        /// </summary>
        public double GetEmployeeAvailLeaveCountByDate_Compoff(string EmployeeId, string LeaveTypeId, string FromDate, string ToDate)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate between #" + FromDate + "# and #" + ToDate + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=1";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["LeaveDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }

        /// <summary>
        /// No date condition at all: every approved entry of the employee and leave type
        /// contributes.
        /// </summary>
        public double GetEmployeeAvailLeaveCount(string EmployeeId, string LeaveTypeId)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE  EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=1";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }

        /// <summary>
        /// Fetches approved entries that start on or after LeaveDate, with no upper bound.
        /// AccountName is handed on to eTime_ReturnDataTable; the default empty string is what the
        /// other methods here pass implicitly.
        /// </summary>
        public double GetEmployeeAvailedLeaveCountFromDate(string EmployeeId, string LeaveTypeId, string LeaveDate, string AccountName = "")
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate >=#" + LeaveDate + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=true";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt, AccountName);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }

        /// <summary>
        /// Counts approved leave inside the attendance year that contains today, clipped at its
        /// start. Example: with a start month of April, on 2024-02-10 the span is "2023-4-1" to
        /// 2024-03-31; on 2024-05-10 it is "2024-4-1" to 2025-03-31.
        /// </summary>
        public double GetEmployeeAvailedLeaveCountFromDateFinanicalYear(string EmployeeId, string LeaveTypeId)
        {

            string sqlTxt = "";
            double leaveBalance = 0;
            SettingsDAL sDAL = new SettingsDAL();
            // Only the month of the setting is read below; its day and year do not affect the
            // span.
            DateTime dfrom = Convert.ToDateTime(sDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn"));
            string finyearfrom = "";
            string finyearto = "";
            string searchfrom = "";
            if (DateTime.Now.Month < dfrom.Month)
            {
                finyearfrom = (DateTime.Now.Year - 1).ToString() + "-" + dfrom.Month.ToString() + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            else
            {
                finyearfrom = DateTime.Now.Year.ToString() + "-" + dfrom.Month.ToString() + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }

            int yyfrom, yyto;
            yyfrom = Convert.ToDateTime(finyearfrom).Year;

            yyto = Convert.ToDateTime(finyearto).Year;
            // Checks LockLeaveYear for every calendar year the span touches, two years unless the
            // start month is January. When any of them has IsLock 1 for this leave type, the span
            // is replaced by the current calendar year, Jan 1 to Dec 31.
            for (int yy1 = yyfrom; yy1 <= yyto; yy1++)
            {
                string SQuery = "Select IsLock from LockLeaveYear where LockYear=" + yy1.ToString() + " and LeaveTypeId=" + LeaveTypeId;
                if (eTime_ExecuteScalarInt(SQuery, "") == 1)
                {
                    finyearfrom = DateTime.Now.Year.ToString() + "-01-01";
                    finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
                }
            }

            // The query starts one month before the span so that entries beginning shortly before
            // it and ending inside it are fetched and then clipped; entries starting earlier than
            // that month, or ending after the span, are not fetched.
            searchfrom = Convert.ToDateTime(finyearfrom).AddMonths(-1).ToString("yyyy-MM-dd");


            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate>=#" + searchfrom + "# and ToDate<=#" + finyearto + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=true";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                // Entries that end before the span starts were only fetched because of the
                // one-month look-back, and add nothing.
                if (Convert.ToDateTime(drw["ToDate"]) < Convert.ToDateTime(finyearfrom))
                {
                    // skip this
                }
                else
                {
                    if (Convert.ToDateTime(drw["LeaveDate"]) < Convert.ToDateTime(finyearfrom))
                    {
                        // searchfrom is reused here as the counting start for this row; its role
                        // in the query is already over. Example: an entry from 2024-03-28 to
                        // 2024-04-03 with a span from "2024-4-1" is counted from Apr 1 to Apr 3.
                        searchfrom = finyearfrom;
                    }
                    else
                    {
                        searchfrom = drw["LeaveDate"].ToString();
                    }

                    leaveBalance += CommonFunction.GetLeaveDays(searchfrom, drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                    // The full betweendayscount is subtracted even when the entry was clipped at
                    // the span start.
                    int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                    leaveBalance -= bcnt;
                }
            }
            dtbl.Dispose();
            return leaveBalance;
        }

        /// <summary>
        /// Attendance-year count for today's date, like
        /// GetEmployeeAvailedLeaveCountFromDateFinanicalYear but without the LockLeaveYear check.
        /// Rows are chosen by ToDate falling in the span, and both ends are then clipped to the
        /// span before GetLeaveDays. AccountName goes to both the settings lookup and the entry
        /// query so that they read the same account.
        /// </summary>
        public double GetEmployeeAvailedLeaveCountFromDateFinanicalYearNewLogic(string EmployeeId, string LeaveTypeId, string AccountName = "")
        {

            string sqlTxt = "";
            double leaveBalance = 0;
            SettingsDAL sDAL = new SettingsDAL();
            DateTime dfrom = Convert.ToDateTime(sDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", AccountName));
            string finyearfrom = "";
            string finyearto = "";
            if (DateTime.Now.Month < dfrom.Month)
            {
                finyearfrom = (DateTime.Now.Year - 1).ToString() + "-" + dfrom.Month.ToString() + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            else
            {
                finyearfrom = DateTime.Now.Year.ToString() + "-" + dfrom.Month.ToString() + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }

            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE todate between #" + finyearfrom + "# and #" + finyearto + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=true";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt, AccountName);
            foreach (DataRow drw in dtbl.Rows)
            {
                DateTime dt1 = Convert.ToDateTime(drw["LeaveDate"]);
                DateTime dt2 = Convert.ToDateTime(drw["ToDate"]);
                // Clipping the start means an entry from 2024-03-25 to 2024-04-02, with a span
                // from Apr 1, counts only Apr 1 and Apr 2.
                if (dt1 < Convert.ToDateTime(finyearfrom))
                {
                    dt1 = Convert.ToDateTime(finyearfrom);
                }
                if (dt2 > Convert.ToDateTime(finyearto))
                {
                    dt2 = Convert.ToDateTime(finyearto);
                }
                leaveBalance += CommonFunction.GetLeaveDays(dt1.ToString("yyyy-MM-dd"), dt2.ToString("yyyy-MM-dd"), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }

            dtbl.Dispose();

            return leaveBalance;
        }


        /// <summary>
        /// Adds only positive credits booked against LeaveAllotYear equal to PreviousYear, and
        /// leaves out rows whose CreditedCycle is #1900-01-01#. PreviousYear is pasted as a bare
        /// number.
        /// </summary>
        public double GetEmployeeYearlyCredited(string EmployeeId, string LeaveTypeId, string PreviousYear)
        {
            string SQuery = "SELECT  sum(Credited) from EmployeeLeaveCreditHistory where  EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveAllotYear = " + PreviousYear + " and Credited>0 and CreditedCycle<>#1900-01-01#";
            return eTime_ExecuteScalarDouble(SQuery);

        }

        /// <summary>
        /// Sets ApprovedBy on every entry of this employee and leave type whose LeaveDate and
        /// ToDate equal the given dates exactly; several matching rows are all changed and no match
        /// changes nothing. Single quotes in ApprovedBy are doubled so the name stays inside the
        /// string literal. Nothing is returned, so the caller cannot tell how many rows changed.
        /// </summary>
        public void UpdateApprovedBy(string EmployeeId, string LeaveTypeId, string FromDate, string ToDate, string ApprovedBy)
        {
            string SQuery = "update EmployeeLeaveEntries set ApprovedBy='" + (ApprovedBy ?? "").Replace("'", "''") + "' where  EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveDate = #" + FromDate + "#  and ToDate=#" + ToDate + "#";
            eTime_ExecuteNonQuery(SQuery);

        }
        /// <summary>
        /// Picks the attendance year from year, not from today alone. The earlier span is used only
        /// when today's month is before the start month and the current year is not after yy.
        /// Example with an April start: yy 2024 on 2024-02-10 gives 2023-04-1 to 2024-03-31; on
        /// 2024-06-01 it gives 2024-04-1 to 2025-03-31; yy 2023 on 2024-02-10 gives 2023-04-1 to
        /// 2024-03-31.
        /// </summary>
        public double GetEmployeeLeaveEntryCountByFinancialYear(string EmployeeId, string LeaveTypeId, string year)
        {
            int yy = Convert.ToInt16(year);
            string sqlTxt = "";
            double leaveBalance = 0;
            SettingsDAL sDAL = new SettingsDAL();
            DateTime dfromTT = Convert.ToDateTime(sDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn"));
            string finyearfrom = "";
            string finyearto = "";

            if (DateTime.Now.Month < dfromTT.Month && DateTime.Now.Year <= yy)
            {
                // ToString("MM") writes the month with two digits, "04", where the sibling methods
                // write "4"; both forms parse as the same date.
                finyearfrom = (yy - 1).ToString() + "-" + dfromTT.ToString("MM") + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            else
            {
                finyearfrom = yy.ToString() + "-" + dfromTT.ToString("MM") + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            // An entry is fetched when either end lies in the span, and both ends are clipped
            // below, so an entry crossing either edge counts only its days inside.
            sqlTxt = "SELECT LeaveDate,ToDate,LeaveStatus,betweendayscount FROM EmployeeLeaveEntries WHERE ((LeaveDate between #" + finyearfrom + "# and #" + finyearto + "#) or (ToDate between #" + finyearfrom + "# and #" + finyearto + "#)) and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=true";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                DateTime dtfrom = Convert.ToDateTime(drw["LeaveDate"]);
                DateTime dtTo = Convert.ToDateTime(drw["ToDate"]);
                if (dtfrom < Convert.ToDateTime(finyearfrom))
                {
                    dtfrom = Convert.ToDateTime(finyearfrom);
                }
                if (dtTo > Convert.ToDateTime(finyearto))
                {
                    dtTo = Convert.ToDateTime(finyearto);
                }
                leaveBalance += CommonFunction.GetLeaveDays(dtfrom.ToString("yyyy-MM-dd"), dtTo.ToString("yyyy-MM-dd"), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }

        public double GetEmployeeYearlyCreditedForCurrent(string EmployeeId, string LeaveTypeId, string FromDate, string ToDate)
        {

            double DbReturn = 0;
            string SQuery = "SELECT  LeaveBalance from EmployeesLeavesBalance where  EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveYear=" + System.Convert.ToDateTime(FromDate).Year.ToString();
            try
            {
                DbReturn = Convert.ToDouble(eTime_ExecuteScalar(SQuery));
            }
            catch (Exception)
            {

            }
            return DbReturn;

        }
        /// <summary>
        /// Span chosen from year the same way as in GetEmployeeLeaveEntryCountByFinancialYear. The
        /// count has no approval condition and no clipping: an entry whose LeaveDate lies in the
        /// span counts in full, even past the span end.
        /// </summary>
        public double GetEmployeeAppliedLeaveCountByFinancialYear(string EmployeeId, string LeaveTypeId, string year)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            SettingsDAL sDAL = new SettingsDAL();
            DateTime dfrom = Convert.ToDateTime(sDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn"));
            string finyearfrom = "";
            string finyearto = "";

            if (DateTime.Now.Month < dfrom.Month && DateTime.Now.Year <= Convert.ToInt16(year))
            {
                finyearfrom = (Convert.ToInt16(year) - 1).ToString() + "-" + dfrom.Month.ToString() + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            else
            {
                finyearfrom = year + "-" + dfrom.Month.ToString() + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate between #" + finyearfrom + "# and #" + finyearto + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId;
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            dtbl.Dispose();
            return leaveBalance;
        }
        /// <summary>
        /// The span comes from today's date alone, as in
        /// GetEmployeeAvailedLeaveCountFromDateFinanicalYear; year does not enter it. Approved
        /// entries starting in the span count in full, and the total is rounded to two places.
        /// </summary>
        public double GetEmployeeAvailedLeaveCountByFinancialYear(string EmployeeId, string LeaveTypeId, string year)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            SettingsDAL sDAL = new SettingsDAL();
            DateTime dfrom = Convert.ToDateTime(sDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn"));
            string finyearfrom = "";
            string finyearto = "";

            if (DateTime.Now.Month < dfrom.Month)
            {
                finyearfrom = (DateTime.Now.Year - 1).ToString() + "-" + dfrom.Month.ToString() + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            else
            {
                finyearfrom = DateTime.Now.Year.ToString() + "-" + dfrom.Month.ToString() + "-1";
                finyearto = Convert.ToDateTime(finyearfrom).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");
            }
            sqlTxt = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveDate between #" + finyearfrom + "# and #" + finyearto + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and IsApproved=true";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += CommonFunction.GetLeaveDays(drw["LeaveDate"].ToString(), drw["ToDate"].ToString(), drw["LeaveStatus"].ToString());
                int bcnt = (drw["betweendayscount"]) != DBNull.Value ? Convert.ToInt16(drw["betweendayscount"]) : 0;
                leaveBalance -= bcnt;
            }
            leaveBalance = Math.Round(leaveBalance, 2);
            dtbl.Dispose();
            return leaveBalance;
        }

        /// <summary>
        /// Sums Credited from EmployeeLeaveCreditHistory for rows dated from Jan 1 of year up to
        /// today's month and day in that year. There is no sign condition, so negative credits
        /// reduce the total. Example: on 2024-07-15, year "2023" covers 2023-01-01 to 2023-07-15.
        /// </summary>
        public double GetEmployeeLeaveCreditedByYear(string EmployeeId, string LeaveTypeId, string year)
        {
            string sqlTxt = "";
            double leaveBalance = 0;
            sqlTxt = "SELECT Credited FROM EmployeeLeaveCreditHistory WHERE CreditedDate between #" + year + "-01-01# and #" + year + "-" + System.DateTime.Now.Month.ToString() + "-" + System.DateTime.Now.Day.ToString() + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId;
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drw in dtbl.Rows)
            {
                leaveBalance += Convert.ToDouble(drw["Credited"]);
            }
            leaveBalance = Math.Round(leaveBalance, 2);
            dtbl.Dispose();
            return leaveBalance;
        }
        /// <summary>
        /// Loads one leave entry joined to Employees for the code and name. When no row matches,
        /// the object is returned with its default values apart from the LeaveStatus step below.
        /// </summary>
        public EmployeeLeaveEntry GetEmployeeLeaveEntryDetails(long EmployeeLeaveEntryId)
        {
            ralroNor.ClassObj.EmployeeLeaveEntry oEmployeeLeaveEntry = new EmployeeLeaveEntry();
            string Sql = "select EmployeeLeaveEntries.*,EmployeeName, EmployeeCode from EmployeeLeaveEntries INNER JOIN Employees ON EmployeeLeaveEntries.EmployeeId = Employees.EmployeeId where EmployeeLeaveEntryId=" + EmployeeLeaveEntryId.ToString();
            DataTable dtbl = eTime_ReturnDataTable(Sql);
            if (dtbl.Rows.Count > 0)
            {
                DataRow dtrow = dtbl.Rows[0];
                oEmployeeLeaveEntry.ApprovedBy = dtrow["ApprovedBy"].ToString();
                oEmployeeLeaveEntry.EmployeeId = Convert.ToInt32(dtrow["EmployeeId"].ToString());
                oEmployeeLeaveEntry.LeaveTypeId = Convert.ToInt16(dtrow["LeaveTypeId"].ToString());
                // Convert.ToInt16 takes the raw column value, so a boolean true becomes 1 and
                // false 0.
                oEmployeeLeaveEntry.IsApproved = Convert.ToInt16(dtrow["IsApproved"]);
                oEmployeeLeaveEntry.LastModifiedBy = dtrow["LastModifiedBy"].ToString();
                // Dates are reformatted to yyyy-MM-dd, dropping any time part.
                oEmployeeLeaveEntry.LeaveDate = Convert.ToDateTime(dtrow["LeaveDate"]).ToString("yyyy-MM-dd");
                oEmployeeLeaveEntry.ToDate = Convert.ToDateTime(dtrow["ToDate"]).ToString("yyyy-MM-dd");
                oEmployeeLeaveEntry.LeaveStatus = dtrow["LeaveStatus"].ToString();
                oEmployeeLeaveEntry.LeaveTypeId = Convert.ToInt16(dtrow["LeaveTypeId"].ToString());
                oEmployeeLeaveEntry.Remarks = dtrow["Remarks"].ToString();
                oEmployeeLeaveEntry.Reason = dtrow["Reason"] == DBNull.Value ? "" : dtrow["Reason"].ToString();
                oEmployeeLeaveEntry.ContactNumber = dtrow["ContactNumber"] == DBNull.Value ? "" : dtrow["ContactNumber"].ToString();
                oEmployeeLeaveEntry.LeaveAppliedBy = dtrow["LeaveAppliedBy"] == DBNull.Value ? "" : dtrow["LeaveAppliedBy"].ToString();
                oEmployeeLeaveEntry.EmployeeCode = dtrow["EmployeeCode"].ToString();
                oEmployeeLeaveEntry.EmployeeName = dtrow["EmployeeName"].ToString();
                oEmployeeLeaveEntry.ApplicableSession = dtrow["ApplicableSession"].ToString();
                oEmployeeLeaveEntry.ManagerRemarks = dtrow["ManagerRemarks"] == DBNull.Value ? "" : dtrow["ManagerRemarks"].ToString();
                oEmployeeLeaveEntry.IsAutoDeduct = (dtrow["IsAutoDeduct"]) != DBNull.Value ? Convert.ToInt16(dtrow["IsAutoDeduct"]) : 0;
            }
            dtbl.Dispose();

            // Rewrites the four usual fractions to fixed text: 1 to "1.00", 0.75 to ".75", 0.5 to
            // ".50", 0.25 to ".25"; other values keep the database text. Exact comparison works
            // because these four values are exact in binary floating point.
            if (Convert.ToDouble(oEmployeeLeaveEntry.LeaveStatus) == 1)
            {
                oEmployeeLeaveEntry.LeaveStatus = "1.00";
            }
            else if (Convert.ToDouble(oEmployeeLeaveEntry.LeaveStatus) == .75)
            {
                oEmployeeLeaveEntry.LeaveStatus = ".75";
            }
            else if (Convert.ToDouble(oEmployeeLeaveEntry.LeaveStatus) == .50)
            {
                oEmployeeLeaveEntry.LeaveStatus = ".50";
            }
            else if (Convert.ToDouble(oEmployeeLeaveEntry.LeaveStatus) == .25)
            {
                oEmployeeLeaveEntry.LeaveStatus = ".25";
            }
            return oEmployeeLeaveEntry;
        }
        /// <summary>
        /// Loads one approved-overtime row joined to Employees; when the id matches nothing, the
        /// new object is returned unfilled. OverTime and ActualOverTime are parsed from their text
        /// with Convert.ToInt16.
        /// </summary>
        public EmployeeOTApproved GetEmployeeOTApprovedDetails(long EmployeeOTApprovedId)
        {
            ralroNor.ClassObj.EmployeeOTApproved oEmployeeOT = new EmployeeOTApproved();
            string Sql = "select * from EmployeeOTApproved inner join Employees on EmployeeOTApproved.EmployeeId=Employees.EmployeeId where EmployeeOTApprovedId=" + EmployeeOTApprovedId.ToString();
            DataTable dtbl = eTime_ReturnDataTable(Sql);
            if (dtbl.Rows.Count > 0)
            {
                DataRow dtrow = dtbl.Rows[0];
                oEmployeeOT.AttendanceDate = Convert.ToDateTime(dtrow["AttendanceDate"]);
                oEmployeeOT.EmployeeOTApprovedId = Convert.ToInt32(dtrow["EmployeeOTApprovedId"].ToString());
                oEmployeeOT.EmployeeId = Convert.ToInt16(dtrow["EmployeeId"].ToString());
                oEmployeeOT.OverTime = Convert.ToInt16(dtrow["OverTime"].ToString());
                oEmployeeOT.ActualOverTime = Convert.ToInt16(dtrow["ActualOverTime"].ToString());
                oEmployeeOT.EmployeeName = dtrow["EmployeeName"].ToString();
                oEmployeeOT.EmployeeCode = dtrow["EmployeeCode"].ToString();
                oEmployeeOT.IsApproved = Convert.ToInt16(dtrow["IsApproved"]);
                oEmployeeOT.ApprovedBy = dtrow["ApprovedBy"].ToString();
                oEmployeeOT.ManagerRemarks = dtrow["ManagerRemarks"] == DBNull.Value ? "" : dtrow["ManagerRemarks"].ToString();
            }
            dtbl.Dispose();
            return oEmployeeOT;
        }
        /// <summary>
        /// Loads one comp-off request with the employee's code and name. WOP_HPDate is kept as the
        /// column's ToString text, so its format follows the current culture, unlike the yyyy-MM-dd
        /// dates of leave entries.
        /// </summary>
        public EmployeeCompOffRequest GetEmployeeCompOffRequestDetails(long EmployeeCompOffRequestId)
        {
            ralroNor.ClassObj.EmployeeCompOffRequest oEmployeeCompOffRequest = new EmployeeCompOffRequest();
            string Sql = "select EmployeeCompOffRequest.*,EmployeeName, EmployeeCode from EmployeeCompOffRequest INNER JOIN Employees ON EmployeeCompOffRequest.EmployeeId = Employees.EmployeeId where EmployeeCompOffRequestId=" + EmployeeCompOffRequestId.ToString();
            DataTable dtbl = eTime_ReturnDataTable(Sql);
            if (dtbl.Rows.Count > 0)
            {
                DataRow dtrow = dtbl.Rows[0];
                oEmployeeCompOffRequest.ApprovedBy = dtrow["ApprovedBy"].ToString();
                oEmployeeCompOffRequest.EmployeeId = Convert.ToInt32(dtrow["EmployeeId"].ToString());
                oEmployeeCompOffRequest.IsApproved = Convert.ToInt16(dtrow["IsApproved"]);
                oEmployeeCompOffRequest.WOP_HPDate = dtrow["WOP_HPDate"].ToString();
                oEmployeeCompOffRequest.Remarks = dtrow["Remarks"].ToString();
                oEmployeeCompOffRequest.EmployeeCode = dtrow["EmployeeCode"].ToString();
                oEmployeeCompOffRequest.EmployeeName = dtrow["EmployeeName"].ToString();
            }
            dtbl.Dispose();

            return oEmployeeCompOffRequest;
        }

        /// <summary>
        /// LeaveTypeCode is inserted as the whole first WHERE condition, so the caller passes a
        /// complete SQL condition, not a bare code. The matching active leave type ids are joined
        /// into a comma list, e.g. ids 3 and 7 give "3,7,", trimmed to "3,7".
        /// </summary>
        public string getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdStr(string EmployeeId, string LeaveTypeCode, string Year)
        {
            string sqlTxt = "";
            DataTable dtIdsTbl = new DataTable();
            string sqlStr = "Select  LeaveTypeId from LeaveTypes where " + LeaveTypeCode + " and RecordStatus=1";
            eTime_FillDataTable(sqlStr, "", dtIdsTbl, "");
            foreach (DataRow dr in dtIdsTbl.Rows)
            {
                sqlTxt = sqlTxt + dr["LeaveTypeId"].ToString() + ",";
            }
            // When no leave type matches, the balance query is skipped and the text "0" is
            // returned.
            if (!string.IsNullOrWhiteSpace(sqlTxt))
            {
                if (sqlTxt.EndsWith(","))
                    sqlTxt = sqlTxt.Remove(sqlTxt.LastIndexOf(","));
                sqlStr = "SELECT sum(LeaveBalance) FROM EmployeesLeavesBalance INNER JOIN LeaveTypes ON EmployeesLeavesBalance.LeaveTypeId = LeaveTypes.LeaveTypeId where LeaveTypes.LeaveTypeId in (" + sqlTxt + ") and EmployeeId=" + EmployeeId + " and LeaveYear=" + Year + " and LeaveTypes.RecordStatus=1 ";
                // The summed balance is rounded to two places and returned as text in the current
                // culture.
                decimal sts = eTime_ExecuteScalarDecimal(sqlStr);
                sts = Math.Round(sts, 2);
                return sts.ToString();
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// LeaveTypeId is a comma list pasted into in (...), and the employee is matched by code
        /// with doubled quotes. Matching balance rows are added as decimals; no rows gives "0".
        /// </summary>
        public string getemployeeLeaveBalanceByLeaveTypeId(string EmployeeCode, string LeaveTypeId, string Year)
        {
            decimal leave;
            leave = 0;
            string sqlTxt = "SELECT LeaveTypeId, LeaveBalance, EmployeeLeaveBalanceId, Employees.EmployeeId, EmployeeCode, EmployeeName FROM EmployeesLeavesBalance INNER JOIN Employees ON EmployeesLeavesBalance.EmployeeId = Employees.EmployeeId where LeaveTypeId in (" + LeaveTypeId + ") and EmployeeCode='" + (EmployeeCode ?? "").Replace("'", "''") + "' and LeaveYear=" + Year + " and RecordStatus=1 ";
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drow in dtbl.Rows)
            {
                leave += Convert.ToDecimal(drow["LeaveBalance"]);
            }
            leave = Math.Round(leave, 2);
            dtbl.Dispose();
            return leave.ToString();
        }

        /// <summary>
        /// Matches the employee by EmployeeId as a quoted string and, unlike the two methods above,
        /// has no RecordStatus condition. The sum is rounded to two places; no rows gives "0".
        /// </summary>
        public string getemployeeLeaveBalanceByEmployeeIdLeaveTypeId(string EmployeeId, string LeaveTypeId, string Year)
        {
            decimal leave;
            leave = 0;
            string sqlTxt = "SELECT LeaveBalance FROM EmployeesLeavesBalance  where EmployeeId='" + (EmployeeId ?? "").Replace("'", "''") + "' and LeaveTypeId in (" + LeaveTypeId + ")    and LeaveYear=" + Year;
            DataTable dtbl = eTime_ReturnDataTable(sqlTxt);
            foreach (DataRow drow in dtbl.Rows)
            {
                leave += Convert.ToDecimal(drow["LeaveBalance"]);
            }
            leave = Math.Round(leave, 2);
            dtbl.Dispose();
            return leave.ToString();
        }
    }
}
