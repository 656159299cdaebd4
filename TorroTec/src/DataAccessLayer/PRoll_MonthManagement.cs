/*
 * Stores and reads payroll month records: the PRoll_Month table, its lock/unlock audit table, the
 * per-month check-box list and the per-employee tables that are cleared when a month is removed.
 * The methods build SQL text, concatenating values where needed, with dates rendered as yyyy-MM-dd
 * and delimited by # in most queries. They run it through helpers inherited from DatabaseGlobal,
 * and most wrap the work in OpenConnection with a finally that calls CloseConnection. Months
 * passed as strings are parsed with Convert.ToDateTime, mostly through FormatPayrollMonth, so the
 * month's calendar date is the key that PRoll_Month shares with the related tables. Several
 * readers propose the next month to create by adding one month to the newest stored PayrollMonth.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Inherits OpenConnection, CloseConnection and the SmartOfficePayroll_ query helpers from
    /// DatabaseGlobal and declares no fields of its own.
    /// </summary>
    public class PRoll_MonthManagement : DatabaseGlobal
    {
        /// <summary>
        /// Add Record to the PRoll_Month.
        /// </summary>
        public void AddPRoll_Month(PRoll_Month objPRoll_Month)
        {
            // Inserts a new month, then clears and seeds its check-box list, in this order on one
            // opened connection, stopping at the first exception.
            try
            {
                OpenConnection();
                // The duplicate check matches on the month date alone, so a second record for the
                // same month is refused before anything is written.
                string sqlstr = "select 1 from PRoll_Month where PayrollMonth=#" + objPRoll_Month.PayrollMonth.ToString("yyyy-MM-dd") + "#";
                int count = this.SmartOfficePayroll_ExecuteScalarInt(sqlstr, "");
                // "select 1" yields 1 when a row exists; any positive result raises an exception
                // whose message text reaches the caller unchanged.
                if (count > 0)
                {
                    throw new Exception("PayrollMonth is already exists., 18, 0");
                }
                // The two flags are written differently: IsAttendanceLocked as bool.ToString text
                // ("True" or "False"), IsPublishPayslip as 0 or 1 through Convert.ToInt16; the
                // numbers use their default ToString form.
                sqlstr = " INSERT INTO PRoll_Month (PayrollMonth,PayrollBeginDate,PayrollEndDate, SalaryCalendayDays, IsAttendanceLocked , DailyHours,IsPublishPayslip)" +
               "Values ('" + objPRoll_Month.PayrollMonth.ToString("yyyy-MM-dd") + "','" + objPRoll_Month.PayrollBeginDate.ToString("yyyy-MM-dd") + "','" + objPRoll_Month.PayrollEndDate.ToString("yyyy-MM-dd") + "', " + objPRoll_Month.SalaryCalendayDays.ToString() +
               ", " + objPRoll_Month.IsAttendanceLocked.ToString() + " , " + objPRoll_Month.DailyHours.ToString() + "," + Convert.ToInt16(objPRoll_Month.IsPublishPayslip).ToString() + " )";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                // Clearing any leftover check-box rows for this month before the insert below
                // means rows from an earlier record of the same month are not added to.
                sqlstr = " Delete from  Proll_MonthCheckBoxList where  PayrollMonth=#" + objPRoll_Month.PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");
                
                // Copies each CheckBoxListID flagged IsCarryForward=1 in Proll_CheckBoxList into
                // the new month, with the month's own IsCarryForward starting at 0.
                sqlstr = " INSERT INTO Proll_MonthCheckBoxList (CheckBoxListID,PayrollMonth,IsCarryForward) select CheckBoxListID,'" + objPRoll_Month.PayrollMonth.ToString("yyyy-MM-dd") + "',0 from Proll_CheckBoxList where IsCarryForward=1";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Appends one audit row to PRoll_PayrollMonthLockUnlock per call; no existing row is
        /// changed here, and GetPayrollMonthLockUnlock reads the rows back.
        /// </summary>
        public void AddUpdatePayrollMonthLockUnlock(PRoll_Month objPRoll_Month)
        {
            try
            {
                OpenConnection();
                // Single quotes are doubled so free text stays inside its literal, for example
                // it's becomes it''s; a null ActivityName or ModifiedBy is stored as empty text,
                // and ModifiedDateTime is kept to the second.
                string sqlencode = "insert into PRoll_PayrollMonthLockUnlock(PayrollMonth,ModifiedDateTime,ActivityName,ModifiedBy) values('" + objPRoll_Month.PayrollMonth.ToString("yyyy-MM-dd") + "','" + objPRoll_Month.ModifiedDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "','" + (objPRoll_Month.ActivityName ?? "").Replace("'", "''") + "','" + (objPRoll_Month.ModifiedBy ?? "").Replace("'", "''") + "')";

                this.SmartOfficePayroll_ExecuteNonQuery(sqlencode, "");
            }
            finally
            {
                CloseConnection();
            }

        }
        /// <summary>
        /// Update Record to the PRoll_Month.
        /// </summary>
        public void UpdatePRoll_Month(PRoll_Month objPRoll_Month)
        {
            // Rewrites an existing month, found by its PayrollMonthId, after the same duplicate
            // rule as AddPRoll_Month.
            try
            {
                OpenConnection();
                // The duplicate check excludes the record being saved by PayrollMonthId, so saving
                // a month with its own date unchanged passes, while moving it onto another stored
                // month's date throws.
                string sqlstr = "select 1 from PRoll_Month where PayrollMonth=#" + objPRoll_Month.PayrollMonth.ToString("yyyy-MM-dd") + "# and PayrollMonthId<>" +
                    objPRoll_Month.PayrollMonthId.ToString();
                int count = this.SmartOfficePayroll_ExecuteScalarInt(sqlstr, "");
                if (count > 0)
                {
                    throw new Exception("PayrollMonth is already exists., 18, 0");
                }
                // Because the row is found by PayrollMonthId, PayrollMonth itself can change here;
                // SalaryCalendayDays and IsAttendanceLocked are sent as quoted text, DailyHours
                // and IsPublishPayslip (0 or 1) unquoted, and LastPayrollProcessOn is left as it
                // was.
                sqlstr = "UPDATE PRoll_Month SET    PayrollMonth = '" + objPRoll_Month.PayrollMonth.ToString("yyyy-MM-dd") + "', SalaryCalendayDays = '" +
                    objPRoll_Month.SalaryCalendayDays.ToString() + "',IsAttendanceLocked = '" + objPRoll_Month.IsAttendanceLocked.ToString() + "',PayrollBeginDate='" + objPRoll_Month.PayrollBeginDate.ToString("yyyy-MM-dd")
                    + "',PayrollEndDate='" + objPRoll_Month.PayrollEndDate.ToString("yyyy-MM-dd") + "' , DailyHours = " + objPRoll_Month.DailyHours.ToString()
                    + ",IsPublishPayslip=" + Convert.ToInt16(objPRoll_Month.IsPublishPayslip).ToString()
                     + "  WHERE  PayrollMonthId = " + objPRoll_Month.PayrollMonthId.ToString() + " ";

                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }

        }
        /// <summary>
        /// Reports its outcome as a message string instead of throwing: a locked month is refused,
        /// otherwise all override pay days for the month are removed.
        /// </summary>
        public string DeleteOverridePayDays(string PayrollMonth)
        {
            try
            {
                OpenConnection();

                // The lock is checked before the delete so a locked month's overrides stay
                // untouched; the early return still runs the finally and closes the connection.
                string sqlstr = "select IsAttendanceLocked from PRoll_Month where PayrollMonth=#" + FormatPayrollMonth(PayrollMonth) + "#";
                bool result = Convert.ToBoolean(this.SmartOfficePayroll_ExecuteScalar(sqlstr, ""));
                if (result)
                    return "Month is locked";
                // Override rows are matched on SalaryMonthYear, using the same normalized date
                // that keys PRoll_Month.
                sqlstr = "Delete from PRoll_EmployeeOverridePayDays   WHERE  SalaryMonthYear = #" + FormatPayrollMonth(PayrollMonth) + "#";

                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }
            // Reached only when the delete ran without an exception; the message text is returned
            // exactly as written.
            return "Override pay days Deleted Successfullt.";
        }
        /// <summary>
        /// Update the last payroll process date of the PRoll_Month.
        /// </summary>
        public void UpdateLastPayrollProcessDate(string PayrollMonth)
        {
            try
            {
                OpenConnection();
                // Stamps LastPayrollProcessOn with the local clock time to the second for the
                // matching month, which GetLastPayrollProcessOn reads back; if no row matches, the
                // UPDATE changes nothing.
                string sqlstr = "UPDATE PRoll_Month SET    LastPayrollProcessOn = '" +
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  WHERE  PayrollMonth = '" +
                     FormatPayrollMonth(PayrollMonth) + "'";

                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }

        }
        public void LockUnlockPayRollMonth(string PayrollMonth, bool IsAttendanceLocked)
        {
            try
            {
                OpenConnection();
                // Sets or clears the lock flag of one month, writing the bool as "True" or "False"
                // text; this flag is what IsAttendanceLocked, DeleteOverridePayDays and the lock
                // range checks read.
                string sqlstr = "UPDATE PRoll_Month SET    IsAttendanceLocked = '" +
                      IsAttendanceLocked.ToString() + "' WHERE  PayrollMonth = '" +
                        Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "' ";

                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }

        }
        public decimal GetEmployeeSalaryPayDays(string PayrollMonth, string EmployeeId)
        {
            try
            {
                OpenConnection();
                // EmployeeId text goes through Convert.ToInt64 first, so non-numeric input throws
                // a FormatException before any query is sent, and the value is then written as a
                // plain number.
                string sqlstr = "select SalaryPayDays from PRoll_EmployeeActualPresentDays where EmployeeId=" + Convert.ToInt64(EmployeeId).ToString() + " and SalaryMonthYear=#" + FormatPayrollMonth(PayrollMonth) + "#";
                return this.SmartOfficePayroll_ExecuteScalarDecimal(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        public decimal GetLatestDailyHours()
        {
            try
            {
                OpenConnection();
                // "Latest" means the row with the greatest PayrollMonth date, not the highest
                // PayrollMonthId.
                string sqlstr = "select top 1 DailyHours from PRoll_Month order by PayrollMonth desc";
                return this.SmartOfficePayroll_ExecuteScalarDecimal(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Get a PRoll_Month.
        /// </summary>
        public PRoll_Month GetPRoll_MonthDetails(int PayrollMonthId)
        {
            // Returns the stored month for PayrollMonthId or, when no row has that id, a proposal
            // for the next month to create with id 0 and dates taken from the calendar.
            DataSet dsc = new DataSet();
            DateTime lastMonth = GetLastMonthOfCreatedPayrollMonth();
            // A returned 1900-01-01 is replaced by one month before now, so the proposal built
            // below becomes the current month.
            if (lastMonth == Convert.ToDateTime("1900-01-01"))
                lastMonth = DateTime.Now.AddMonths(-1);
            // Only Year and Month of currentMonth feed the dates below, while the proposal's
            // PayrollMonth keeps currentMonth as it is; for example, if the newest stored month is
            // in March, currentMonth is in April, monthDays is 30, payrollBeginDate is April 1 and
            // payrollendDate is April 30.
            DateTime currentMonth = lastMonth.AddMonths(1);
            // The text is built without zero padding, such as year-4-01, and parsed back with
            // Convert.ToDateTime.
            string monthBeginDate = currentMonth.Year.ToString() + "-" + currentMonth.Month + "-01";
            int monthDays = DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month);
            DateTime payrollBeginDate = Convert.ToDateTime(monthBeginDate);
            // The end date is the last calendar day of that month from DateTime.DaysInMonth, for
            // example 29 in a leap-year February.
            DateTime payrollendDate = Convert.ToDateTime(currentMonth.Year.ToString() + "-" + currentMonth.Month + "-" + DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month).ToString());

            PRoll_Month Temp_PRoll_Month = new PRoll_Month
            {
                PayrollMonthId = 0,
                PayrollMonth = currentMonth,
                PayrollBeginDate = payrollBeginDate,
                PayrollEndDate = payrollendDate,
                SalaryCalendayDays = Convert.ToDecimal(monthDays)
            };
            try
            {
                OpenConnection();
                string sqlstr = "SELECT * FROM   PRoll_Month WHERE PayrollMonthId = " + PayrollMonthId.ToString();
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");
                CloseConnection();
                // A found row overwrites every default: null PayrollBeginDate or PayrollEndDate
                // becomes 1900-01-01, null DailyHours 0 and null IsPublishPayslip false, while
                // SalaryCalendayDays and IsAttendanceLocked must hold values because they are
                // converted directly.
                if (dsc.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToInt16 limits PayrollMonthId to 32767; a larger stored id throws an
                    // OverflowException.
                    Temp_PRoll_Month.PayrollMonthId = Convert.ToInt16(dsc.Tables[0].Rows[0]["PayrollMonthId"]);
                    Temp_PRoll_Month.PayrollMonth = Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollMonth"]);
                    Temp_PRoll_Month.PayrollBeginDate = dsc.Tables[0].Rows[0]["PayrollBeginDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollBeginDate"]);
                    Temp_PRoll_Month.PayrollEndDate = dsc.Tables[0].Rows[0]["PayrollEndDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollEndDate"]);
                    Temp_PRoll_Month.SalaryCalendayDays = Convert.ToDecimal(dsc.Tables[0].Rows[0]["SalaryCalendayDays"]);
                    Temp_PRoll_Month.DailyHours = dsc.Tables[0].Rows[0]["DailyHours"] == DBNull.Value ? 0 : Convert.ToDecimal(dsc.Tables[0].Rows[0]["DailyHours"]);
                    Temp_PRoll_Month.IsAttendanceLocked = Convert.ToBoolean(dsc.Tables[0].Rows[0]["IsAttendanceLocked"]);
                    Temp_PRoll_Month.IsPublishPayslip = dsc.Tables[0].Rows[0]["IsPublishPayslip"] == DBNull.Value ? false : Convert.ToBoolean(dsc.Tables[0].Rows[0]["IsPublishPayslip"]);

                }
            }
            finally
            {
                // The values are already copied into Temp_PRoll_Month, so disposing the DataSet
                // here does not affect the result.
                dsc.Dispose();
                CloseConnection();

            }
            return Temp_PRoll_Month;

        }
        public PRoll_Month GetPRoll_MonthDetailsByMonthDateTime(DateTime PayrollMonth)
        {
            // Unlike the other two detail readers, no next-month proposal is built: when no row
            // matches, the returned object keeps whatever defaults the PRoll_Month constructor
            // gives.
            PRoll_Month Temp_PRoll_Month = new PRoll_Month();
            DataSet dsc = new DataSet();
            try
            {
                OpenConnection();

                // Only the date part of PayrollMonth is sent, so a time of day on the argument
                // does not affect the match.
                string sqlstr = "SELECT * FROM   PRoll_Month WHERE PayrollMonth = #" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");
                CloseConnection();
                if (dsc.Tables[0].Rows.Count > 0)
                {
                    Temp_PRoll_Month.PayrollMonthId = Convert.ToInt16(dsc.Tables[0].Rows[0]["PayrollMonthId"]);
                    Temp_PRoll_Month.PayrollMonth = Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollMonth"]);
                    Temp_PRoll_Month.PayrollBeginDate = dsc.Tables[0].Rows[0]["PayrollBeginDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollBeginDate"]);
                    Temp_PRoll_Month.PayrollEndDate = dsc.Tables[0].Rows[0]["PayrollEndDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollEndDate"]);
                    Temp_PRoll_Month.SalaryCalendayDays = Convert.ToDecimal(dsc.Tables[0].Rows[0]["SalaryCalendayDays"]);
                    Temp_PRoll_Month.DailyHours = dsc.Tables[0].Rows[0]["DailyHours"] == DBNull.Value ? 0 : Convert.ToDecimal(dsc.Tables[0].Rows[0]["DailyHours"]);
                    Temp_PRoll_Month.IsAttendanceLocked = Convert.ToBoolean(dsc.Tables[0].Rows[0]["IsAttendanceLocked"]);
                    Temp_PRoll_Month.IsPublishPayslip = dsc.Tables[0].Rows[0]["IsPublishPayslip"] == DBNull.Value ? false : Convert.ToBoolean(dsc.Tables[0].Rows[0]["IsPublishPayslip"]);
                }
            }
            finally
            {
                dsc.Dispose();
                CloseConnection();

            }
            return Temp_PRoll_Month;

        }
        public PRoll_Month GetPRoll_MonthDetailsByMonth(string PayrollMonth)
        {
            // Builds the same next-month proposal as GetPRoll_MonthDetails, but without the
            // 1900-01-01 fallback, and replaces it with the stored row for the given month when
            // one exists.
            DataSet dsc = new DataSet();
            DateTime lastMonth = GetLastMonthOfCreatedPayrollMonth();
            DateTime currentMonth = lastMonth.AddMonths(1);
            string monthBeginDate = currentMonth.Year.ToString() + "-" + currentMonth.Month + "-01";
            int monthDays = DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month);
            DateTime payrollBeginDate = Convert.ToDateTime(monthBeginDate);
            DateTime payrollendDate = Convert.ToDateTime(currentMonth.Year.ToString() + "-" + currentMonth.Month + "-" + DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month).ToString());
            PRoll_Month Temp_PRoll_Month = new PRoll_Month
            {
                PayrollMonthId = 0,
                PayrollMonth = currentMonth,
                PayrollBeginDate = payrollBeginDate,
                PayrollEndDate = payrollendDate,
                SalaryCalendayDays = Convert.ToDecimal(monthDays)
            };

            try
            {
                OpenConnection();

                string sqlstr = "SELECT * FROM   PRoll_Month WHERE PayrollMonth = #" + FormatPayrollMonth(PayrollMonth) + "#";
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");
                CloseConnection();
                if (dsc.Tables[0].Rows.Count > 0)
                {
                    Temp_PRoll_Month.PayrollMonthId = Convert.ToInt16(dsc.Tables[0].Rows[0]["PayrollMonthId"]);
                    Temp_PRoll_Month.PayrollMonth = Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollMonth"]);
                    Temp_PRoll_Month.PayrollBeginDate = dsc.Tables[0].Rows[0]["PayrollBeginDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollBeginDate"]);
                    Temp_PRoll_Month.PayrollEndDate = dsc.Tables[0].Rows[0]["PayrollEndDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsc.Tables[0].Rows[0]["PayrollEndDate"]);
                    Temp_PRoll_Month.SalaryCalendayDays = Convert.ToDecimal(dsc.Tables[0].Rows[0]["SalaryCalendayDays"]);
                    Temp_PRoll_Month.DailyHours = dsc.Tables[0].Rows[0]["DailyHours"] == DBNull.Value ? 0 : Convert.ToDecimal(dsc.Tables[0].Rows[0]["DailyHours"]);
                    Temp_PRoll_Month.IsAttendanceLocked = Convert.ToBoolean(dsc.Tables[0].Rows[0]["IsAttendanceLocked"]);
                    Temp_PRoll_Month.IsPublishPayslip = dsc.Tables[0].Rows[0]["IsPublishPayslip"] == DBNull.Value ? false : Convert.ToBoolean(dsc.Tables[0].Rows[0]["IsPublishPayslip"]);
                }
            }
            finally
            {
                dsc.Dispose();
                CloseConnection();

            }
            // A stored SalaryCalendayDays of 0 is replaced by monthDays, which is the day count of
            // the proposed next month computed above, not necessarily of the requested month.
            if (Temp_PRoll_Month.SalaryCalendayDays == 0)
                Temp_PRoll_Month.SalaryCalendayDays = monthDays;
            return Temp_PRoll_Month;

        }
        public DateTime GetLastMonthOfCreatedPayrollMonth()
        {
            // Returns the PayrollMonth of the newest stored month by date; GetPRoll_MonthDetails,
            // GetPRoll_MonthDetailsByMonth and IsAttendanceLockedFromFuture all start from this
            // value.
            DateTime payrollMonth = DateTime.Now.AddMonths(-1);
            try
            {
                OpenConnection();
                string sqlstr = "select top 1 PayrollMonth from PRoll_Month order by PayrollMonth desc";
                payrollMonth = this.SmartOfficePayroll_ExecuteScalarDateTime(sqlstr, "");
            }
            finally
            {
                CloseConnection();

            }
            return payrollMonth;

        }
        public DateTime GetFirstCreatedMonthOfCurrentFinancialYear()
        {
            // Finds the earliest stored month inside the current April-to-March financial year,
            // judged by the local clock.
            DateTime payrollMonth;
            try
            {
                OpenConnection();
                int previousYear = Convert.ToInt16(DateTime.Now.Year);
                // January to March belong to the year that began the previous April, so the start
                // year steps back by one; run in February, the range is April 1 of last year to
                // March 31 of this year, and run in May, April 1 of this year to March 31 of next
                // year.
                if (Convert.ToInt16(DateTime.Now.Month) <= 3)
                {
                    previousYear = previousYear - 1;
                }
                // BETWEEN makes both ends inclusive, and ascending order with top 1 picks the
                // first stored month of that year.
                string sqlstr = "select top 1 PayrollMonth from PRoll_Month where PayrollMonth between #" + Convert.ToString(previousYear) + "-04-01# and " +
                    " #" + Convert.ToString(previousYear + 1) + "-03-31# order by PayrollMonth asc";
                payrollMonth = this.SmartOfficePayroll_ExecuteScalarDateTime(sqlstr, "");
            }
            finally
            {
                CloseConnection();

            }
            return payrollMonth;

        }
        public List<PRoll_Month> GetPRoll_Months()
        {
            DataSet dsc = new DataSet();
            List<PRoll_Month> colPRoll_Month = new List<PRoll_Month>();
            try
            {
                OpenConnection();

                // Returns every stored month, newest first, with columns mapped onto PRoll_Month
                // objects by CommonFunction.ConvertDataTable.
                string sqlstr = " SELECT *   FROM   PRoll_Month order by PayrollMonth  desc  ";
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");
                colPRoll_Month = CommonFunction.ConvertDataTable<PRoll_Month>(dsc.Tables[0]);
            }
            finally
            {
                dsc.Dispose();
                CloseConnection();
            }
            return colPRoll_Month;

        }
        public List<PayrollMonthLockUnlock> GetPayrollMonthLockUnlock()
        {
            DataSet dsc = new DataSet();
            List<PayrollMonthLockUnlock> colPayrollMonthLockUnlock = new List<PayrollMonthLockUnlock>();
            try
            {
                OpenConnection();

                // Returns the whole lock/unlock audit trail written by
                // AddUpdatePayrollMonthLockUnlock, newest month first.
                string sqlstr = " SELECT *   FROM   PRoll_PayrollMonthLockUnlock order by PayrollMonth  desc  ";
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");
                colPayrollMonthLockUnlock = CommonFunction.ConvertDataTable<PayrollMonthLockUnlock>(dsc.Tables[0]);
            }
            finally
            {
                dsc.Dispose();
                CloseConnection();
            }
            return colPayrollMonthLockUnlock;

        }
        public int GetCreatedPRollMonthsOnwards(string PayrollMonth)
        {
            int createdMonthsCount = 0;
            OpenConnection();

            // The given month itself is counted through >=, so the newest stored month passed in
            // gives 1.
            string sqlstr = " SELECT count(*)   FROM   PRoll_Month where PayrollMonth>=#" + FormatPayrollMonth(PayrollMonth) + "#";
            createdMonthsCount = this.SmartOfficePayroll_ExecuteScalarInt(sqlstr, "");
            CloseConnection();
            return createdMonthsCount;

        }
        public int GetFirstdayOfMonth()
        {
            try
            {
                OpenConnection();
                // Returns the day of month of PayrollBeginDate for the newest month, for example 1
                // when the period starts on the first and 26 when it starts on the 26th.
                string sqlstr = "select top 1  DatePart(day,PayrollBeginDate) as day from proll_Month order by PayrollMonth desc";
                return this.SmartOfficePayroll_ExecuteScalarInt(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        public DataTable GetPRoll_MonthsDataTable()
        {
            DataSet dsc = new DataSet();
            List<PRoll_Month> colPRoll_Month = new List<PRoll_Month>();
            try
            {
                OpenConnection();

                // Same query as GetPRoll_Months, but the raw table with all columns is returned
                // instead of mapped objects.
                string sqlstr = " SELECT *   FROM   PRoll_Month order by PayrollMonth  desc  ";
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");

            }
            finally
            {
                dsc.Dispose();
                CloseConnection();
            }
            return dsc.Tables[0];

        }     
        public DataTable GetPRoll_MonthsByFilterExpression(string FilterExpression)
        {
            DataSet dsc = new DataSet();
            List<PRoll_Month> colPRoll_Month = new List<PRoll_Month>();
            try
            {
                OpenConnection();

                // FilterExpression is placed verbatim after WHERE, so it must be a non-empty
                // condition in this database's SQL dialect, with its own date delimiters; the rows
                // come back newest first.
                string sqlstr = " SELECT  *   FROM   PRoll_Month where " + FilterExpression + " order by PayrollMonth  desc  ";
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");

            }
            finally
            {
                dsc.Dispose();
                CloseConnection();
            }
            return dsc.Tables[0];

        }

        public List<string> GetCreatePayRollMonthList()
        {
            DataSet dsc = new DataSet();
            List<string> colPayRollMonthList = new List<string>();
            try
            {
                OpenConnection();

                string sqlstr = " SELECT *   FROM   PRoll_Month order by PayrollMonth  desc  ";
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");
                foreach (DataRow row in dsc.Tables[0].Rows)
                {
                    // Each month becomes an abbreviated month name from the current culture, a
                    // hyphen and the four-digit year, newest first.
                    colPayRollMonthList.Add(Convert.ToDateTime(row["PayrollMonth"]).ToString("MMM-yyyy"));
                }
            }
            finally
            {
                dsc.Dispose();
                CloseConnection();
            }
            return colPayRollMonthList;

        }
        public List<string> GetCreatedPayRollMonthListFromSpecificMonthOnwards(string PayrollMonth)
        {
            DataSet dsc = new DataSet();
            List<string> colPayRollMonthList = new List<string>();
            try
            {
                OpenConnection();

                string sqlstr = " SELECT *   FROM   PRoll_Month where PayrollMonth>=#" + FormatPayrollMonth(PayrollMonth) + "# order by PayrollMonth  desc  ";
                this.SmartOfficePayroll_FillDataset(sqlstr, "", dsc, "");
                foreach (DataRow row in dsc.Tables[0].Rows)
                {
                    // Months on or after the given one, newest first, as yyyy-MM-dd text that
                    // FormatPayrollMonth can parse back.
                    colPayRollMonthList.Add(Convert.ToDateTime(row["PayrollMonth"]).ToString("yyyy-MM-dd"));
                }
            }
            finally
            {
                dsc.Dispose();
                CloseConnection();
            }
            return colPayRollMonthList;

        }
        /// <summary>
        /// Delete Record from the PRoll_Month.
        /// </summary>
        public void DeletePRoll_Month(int PayrollMonthId)
        {
            // Removing a month cascades by hand: the month's date is looked up from its id first,
            // because the per-employee tables below are keyed by SalaryMonthYear or PayrollMonth
            // rather than by PayrollMonthId.
            try
            {
                OpenConnection();

                string sqlstr = "select PayrollMonth from PRoll_Month where PayrollMonthId=" + PayrollMonthId.ToString();
                DateTime PayrollMonth = Convert.ToDateTime(this.SmartOfficePayroll_ExecuteScalar(sqlstr, ""));

                // Nine dependent tables are cleared for that date: fixed earning rates, fixed
                // deduction rates, actual earnings, actual deductions, net earnings, negative
                // salary, PF/ESI/PT deductions, present days and tax computation.
                sqlstr = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where SalaryMonthYear=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");
                sqlstr = "delete from PRoll_EmployeeTheoriticalFixedDeductionRates where SalaryMonthYear=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                sqlstr = " delete from PRoll_EmployeeActualEarningSalaryHeads where SalaryMonthYear=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                sqlstr = " delete from PRoll_EmployeeActualDeductionSalaryHeads where SalaryMonthYear=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                sqlstr = " delete from PRoll_EmployeeNetEarnings where PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                sqlstr = " delete from Proll_EmployeeNegativeSalary where PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                sqlstr = " delete from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                sqlstr = " delete from PRoll_EmployeeActualPresentDays where SalaryMonthYear=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                sqlstr = " delete from PRoll_EmployeeTaxComputation where PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

                // The PRoll_Month row goes last, after every per-month table; if a delete above
                // throws, this row remains and the month can still be found by its id.
                sqlstr = "DELETE FROM   PRoll_Month WHERE  PayrollMonthId = " + PayrollMonthId.ToString();
                this.SmartOfficePayroll_ExecuteNonQuery(sqlstr, "");

            }
            finally
            {
                CloseConnection();

            }

        }
        public bool IsAttendanceLocked(string Payrollmonth)
        {
            bool isAttendanceLocked = false;
            try
            {
                OpenConnection();
                // Reads the lock flag of one month as written by AddPRoll_Month, UpdatePRoll_Month
                // or LockUnlockPayRollMonth.
                string sqlstr = "select IsAttendanceLocked from PRoll_Month where PayrollMonth=#" + FormatPayrollMonth(Payrollmonth) + "#";
                isAttendanceLocked = Convert.ToBoolean(this.SmartOfficePayroll_ExecuteScalar(sqlstr, ""));
            }
            finally
            {

                CloseConnection();
            }
            return isAttendanceLocked;

        }
        public bool IsPublishPayslip(string Payrollmonth)
        {
            bool ispublishpayslip = false;
            try
            {
                OpenConnection();
                // Reads the publish flag of one month, which AddPRoll_Month and UpdatePRoll_Month
                // store as 0 or 1.
                string sqlstr = "select IsPublishPayslip from PRoll_Month where PayrollMonth=#" + FormatPayrollMonth(Payrollmonth) + "#";
                
                ispublishpayslip = Convert.ToBoolean(this.SmartOfficePayroll_ExecuteScalar(sqlstr, ""));
            }
            finally
            {

                CloseConnection();
            }
            return ispublishpayslip;

        }
        public bool IsMonthExists(string Payrollmonth)
        {
            bool isMonthExists = false;
            try
            {
                OpenConnection();
                // The "select 1" result converts to true when the month is stored.
                string sqlstr = "select 1 from PRoll_Month where PayrollMonth=#" + FormatPayrollMonth(Payrollmonth) + "#";
                isMonthExists = Convert.ToBoolean(this.SmartOfficePayroll_ExecuteScalar(sqlstr, ""));
            }
            finally
            {
                CloseConnection();
            }
            return isMonthExists;

        }
        public bool IsAttendanceLockedFromSpecifiedMonth(string Payrollmonth)
        {
            bool isAttendanceLocked = false;
            try
            {
                OpenConnection();
                // Checks the whole range from the given month up to the newest stored month, both
                // inclusive, in one query; given March with June as the newest month, March to
                // June are checked.
                string sqlstr = "select top 1 PayrollMonth from PRoll_Month order by PayrollMonth desc";
                DateTime CurrentPayrollMonth = Convert.ToDateTime(this.SmartOfficePayroll_ExecuteScalar(sqlstr, ""));
                sqlstr = "select 1 from PRoll_Month where PayrollMonth between #" + FormatPayrollMonth(Payrollmonth) + "# and " +
                    " #" + CurrentPayrollMonth.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked='true'";
                int count = this.SmartOfficePayroll_ExecuteScalarInt(sqlstr, "");
                // A single matching row is enough to report the range as locked.
                if (count > 0)
                {
                    isAttendanceLocked = true;
                }
                else
                {
                    isAttendanceLocked = false;
                }
            }
            finally
            {

                CloseConnection();
            }
            return isAttendanceLocked;

        }
        public bool IsAttendanceLockedFromFuture(string Payrollmonth)
        {
            bool isAttendanceLocked = false;
            PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
            // The newest stored month comes from a second PRoll_MonthManagement instance before
            // this instance opens its connection.
            DateTime LastCreatedMonth = objPRoll_MonthManagement.GetLastMonthOfCreatedPayrollMonth();
            // Walks one month at a time from the given month to the newest, one query and one
            // open/close per month, returning true at the first locked month; starting in April
            // with June newest queries April, May and June, while a start after the newest month
            // skips the loop and returns false.
            for (DateTime payrollMonth = Convert.ToDateTime(Payrollmonth); payrollMonth <= LastCreatedMonth; payrollMonth = payrollMonth.AddMonths(1))
            {
                try
                {
                    OpenConnection();
                    string sqlstr = "select IsAttendanceLocked from PRoll_Month where PayrollMonth=#" +
                     payrollMonth.ToString("yyyy-MM-dd") + "#";

                    isAttendanceLocked = Convert.ToBoolean(this.SmartOfficePayroll_ExecuteScalar(sqlstr, ""));
                }
                finally
                {
                    CloseConnection();
                }
                if (isAttendanceLocked)
                    return true;
            }
            return isAttendanceLocked;
        }
        public DateTime GetLastPayrollProcessOn(string Payrollmonth)
        {
            DateTime LastPayrollProcessOn = DateTime.MinValue;
            try
            {
                OpenConnection();
                string sqlstr = "select LastPayrollProcessOn from PRoll_Month where PayrollMonth=#" + FormatPayrollMonth(Payrollmonth) + "#";
                // Reads LastPayrollProcessOn as written by UpdateLastPayrollProcessDate; the local
                // starts at DateTime.MinValue before the helper's result replaces it.
                LastPayrollProcessOn = this.SmartOfficePayroll_ExecuteScalarDateTime(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }
            return LastPayrollProcessOn;

        }
        public decimal GetSalaryCalendayDaysByPayrollmonth(string Payrollmonth)
        {
            decimal salaryCalendayDays = 0;
            try
            {
                OpenConnection();
                // The month text is parsed directly with Convert.ToDateTime, the same conversion
                // FormatPayrollMonth uses, and top 1 keeps a single row.
                string sqlstr = "select Top 1 SalaryCalendayDays from PRoll_Month where PayrollMonth=#" + Convert.ToDateTime(Payrollmonth).ToString("yyyy-MM-dd") + "#";
                salaryCalendayDays = this.SmartOfficePayroll_ExecuteScalarDecimal(sqlstr, "");
            }
            finally
            {
                CloseConnection();
            }
            return salaryCalendayDays;
        }

        public bool IsFix30DaysStructure(int SalaryStructureId)
        {
            // Reads the IsFixed30DaysInMonth flag of one salary structure from
            // PRoll_SalaryStructure; this method neither opens nor closes the connection itself.
            string sqlstr = "select IsFixed30DaysInMonth from PRoll_SalaryStructure where SalaryStructureId=" + SalaryStructureId.ToString();
            return this.SmartOfficePayroll_ExecuteScalarBool(sqlstr, "");

        }
        public string GetPayrollMonthBeginDate(DateTime PayrollMonth)
        {
            DateTime PayrollMonthBeginDate = DateTime.MinValue;
            try
            {
                OpenConnection();
                // Returns the stored PayrollBeginDate as yyyy-MM-dd text;
                // GetPayrollMonthBeginDate_DateTime runs the same query and returns the DateTime
                // instead.
                string sqlstr = "SELECT PayrollBeginDate FROM   PRoll_Month WHERE PayrollMonth = #" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                PayrollMonthBeginDate = this.SmartOfficePayroll_ExecuteScalarDateTime(sqlstr, "");
                CloseConnection();

            }
            finally
            {
                CloseConnection();

            }
            return PayrollMonthBeginDate.ToString("yyyy-MM-dd");

        }
        public DateTime GetPayrollMonthBeginDate_DateTime(DateTime PayrollMonth)
        {
            DateTime PayrollMonthBeginDate = DateTime.MinValue;
            try
            {
                OpenConnection();
                string sqlstr = "SELECT PayrollBeginDate FROM   PRoll_Month WHERE PayrollMonth = #" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                PayrollMonthBeginDate = this.SmartOfficePayroll_ExecuteScalarDateTime(sqlstr, "");
                CloseConnection();

            }
            finally
            {
                CloseConnection();

            }
            return PayrollMonthBeginDate;

        }
        public string GetPayrollMonthEndDate(DateTime PayrollMonth)
        {
            DateTime PayrollMonthEndDate = DateTime.MinValue;
            try
            {
                OpenConnection();
                // Returns the stored PayrollEndDate of the month as yyyy-MM-dd text.
                string sqlstr = "SELECT PayrollEndDate FROM   PRoll_Month WHERE PayrollMonth = #" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                PayrollMonthEndDate = this.SmartOfficePayroll_ExecuteScalarDateTime(sqlstr, "");
                CloseConnection();

            }
            finally
            {
                CloseConnection();

            }
            DateTime EndDate = PayrollMonthEndDate;
            return EndDate.ToString("yyyy-MM-dd");

        }
        public DateTime GetPayrollMonthByPayrollMonthId(int PayrollMonthId)
        {
            DateTime PayrollMonth = DateTime.MinValue;
            try
            {
                OpenConnection();
                // Reverse of the other lookups: maps a PayrollMonthId to its month date.
                string sqlstr = "SELECT PayrollMonth FROM   PRoll_Month WHERE PayrollMonthId = " + PayrollMonthId.ToString();
                PayrollMonth = this.SmartOfficePayroll_ExecuteScalarDateTime(sqlstr, "");
                CloseConnection();

            }
            finally
            {
                CloseConnection();

            }
            return PayrollMonth;

        }
        private static string FormatPayrollMonth(string payrollMonth)
        {
            // Shared normalizer for month strings: Convert.ToDateTime parses with the current
            // culture and throws FormatException on unreadable text, and re-rendering as
            // yyyy-MM-dd drops any time of day so the value matches stored month dates.
            return Convert.ToDateTime(payrollMonth).ToString("yyyy-MM-dd");
        }
    }

}
