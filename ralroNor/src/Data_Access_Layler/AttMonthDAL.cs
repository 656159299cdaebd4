using System;
using System.Data;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Attendance month locks. A payroll month (PRoll_Month) runs from PayrollBeginDate to
    /// PayrollEndDate, and its IsAttendanceLocked flag locks the attendance of every employee in
    /// that period. When MasterSettings.IsAttLockByCompany is on, a month can also be locked for
    /// one company only; those locks, and the shift-register (shift/weekly-off) locks, are kept per
    /// company in AttMonth, where CompanyId 0 stands for all companies.
    /// </summary>
    public class AttMonthDAL : DatabaseGlobal
    {
        /// <summary>
        /// True when any locked payroll month overlaps the range FromDate..ToDate.
        /// </summary>
        public bool IsAttendanceLocked(string FromDate, string ToDate)
        {
            string strSQL = "SELECT Count(*) FROM PRoll_Month WHERE IsAttendanceLocked=1 AND PayrollBeginDate<=@p0 AND PayrollEndDate>=@p1";
            return eTime_ExecuteScalarIntWithParameters(strSQL, "", Convert.ToDateTime(ToDate).Date, Convert.ToDateTime(FromDate).Date) > 0;
        }

        /// <summary>
        /// True when the range is locked for this employee: either the payroll month itself is
        /// locked, or the month is locked for the employee's company. A blank employee id checks
        /// the payroll months only.
        /// </summary>
        public bool IsAttendanceLocked(string FromDate, string ToDate, string EmployeeId)
        {
            if (IsAttendanceLocked(FromDate, ToDate))
            {
                return true;
            }
            if (string.IsNullOrWhiteSpace(EmployeeId))
            {
                return false;
            }
            string strSQL = "SELECT Count(*) FROM AttMonth WHERE IsAttendanceLocked=1 AND PayrollBeginDate<=@p0 AND PayrollEndDate>=@p1" +
                            " AND CompanyId IN (0, (SELECT CompanyId FROM Employees WHERE EmployeeId=@p2))";
            return eTime_ExecuteScalarIntWithParameters(strSQL, "", Convert.ToDateTime(ToDate).Date, Convert.ToDateTime(FromDate).Date, Convert.ToInt64(EmployeeId)) > 0;
        }

        /// <summary>
        /// True when the shift register (shifts and weekly offs) is locked for the employee's
        /// company, or for all companies, in any month overlapping the range.
        /// </summary>
        public bool IsShiftRegisterLocked(string FromDate, string ToDate, string EmployeeId)
        {
            string strSQL = "SELECT Count(*) FROM AttMonth WHERE IsShiftRegisterLocked=1 AND PayrollBeginDate<=@p0 AND PayrollEndDate>=@p1" +
                            " AND CompanyId IN (0, (SELECT CompanyId FROM Employees WHERE EmployeeId=@p2))";
            long lngEmployeeId = 0;
            long.TryParse(EmployeeId, out lngEmployeeId);
            return eTime_ExecuteScalarIntWithParameters(strSQL, "", Convert.ToDateTime(ToDate).Date, Convert.ToDateTime(FromDate).Date, lngEmployeeId) > 0;
        }

        /// <summary>
        /// Used by the employee import before an existing employee is updated. A changed joining
        /// date, or a changed relieving date or status of a resigned employee, alters attendance
        /// from that date on; the import is refused when such a date (old or new) falls in a
        /// locked month.
        /// </summary>
        public bool IsAttendanceLocked_ImportExcel(string DOJ, string DOR, string EmployeeId, string Status)
        {
            DataTable dtEmployee = eTime_ReturnDataTableWithParameters("SELECT DOJ, DOR, Status FROM Employees WHERE EmployeeId=@p0", "", Convert.ToInt64(EmployeeId));
            if (dtEmployee.Rows.Count == 0)
            {
                return false;
            }
            DataRow drEmployee = dtEmployee.Rows[0];

            DateTime dtNewDate;
            if (DateTime.TryParse(DOJ, out dtNewDate) && drEmployee["DOJ"] != DBNull.Value)
            {
                DateTime dtOldDOJ = Convert.ToDateTime(drEmployee["DOJ"]).Date;
                if (dtOldDOJ != dtNewDate.Date)
                {
                    if (IsDateLocked(dtOldDOJ, EmployeeId) || IsDateLocked(dtNewDate.Date, EmployeeId))
                    {
                        return true;
                    }
                }
            }

            string strOldStatus = drEmployee["Status"] == DBNull.Value ? "" : drEmployee["Status"].ToString();
            bool blnOldResigned = strOldStatus == "Resigned" && drEmployee["DOR"] != DBNull.Value;
            bool blnNewResigned = Status == "Resigned" && DateTime.TryParse(DOR, out dtNewDate);
            if (blnOldResigned || blnNewResigned)
            {
                DateTime dtOldDOR = blnOldResigned ? Convert.ToDateTime(drEmployee["DOR"]).Date : DateTime.MinValue;
                DateTime dtNewDOR = blnNewResigned ? dtNewDate.Date : DateTime.MinValue;
                if (blnOldResigned != blnNewResigned || dtOldDOR != dtNewDOR)
                {
                    if ((blnOldResigned && IsDateLocked(dtOldDOR, EmployeeId)) || (blnNewResigned && IsDateLocked(dtNewDOR, EmployeeId)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        bool IsDateLocked(DateTime dtDate, string EmployeeId)
        {
            string strDate = dtDate.ToString("yyyy-MM-dd");
            return IsAttendanceLocked(strDate, strDate, EmployeeId);
        }

        /// <summary>
        /// The payroll begin and end dates of the payroll month that starts the given month
        /// (yyyy-MM-dd). A month not yet created in PRoll_Month falls back to its calendar days.
        /// </summary>
        public AttMonth GetAttMonthDetailsByMonth(string PayrollMonth)
        {
            DateTime dtMonth = Convert.ToDateTime(PayrollMonth);
            DateTime dtMonthStart = new DateTime(dtMonth.Year, dtMonth.Month, 1);
            AttMonth objAttMonth = new AttMonth();
            objAttMonth.PayrollBeginDate = dtMonthStart.ToString("yyyy-MM-dd");
            objAttMonth.PayrollEndDate = dtMonthStart.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");

            string strSQL = "SELECT PayrollBeginDate, PayrollEndDate FROM PRoll_Month WHERE PayrollMonth>=@p0 AND PayrollMonth<@p1";
            DataTable dtMonthDetails = eTime_ReturnDataTableWithParameters(strSQL, "", dtMonthStart, dtMonthStart.AddMonths(1));
            if (dtMonthDetails.Rows.Count > 0)
            {
                DataRow dr = dtMonthDetails.Rows[0];
                if (dr["PayrollBeginDate"] != DBNull.Value)
                {
                    objAttMonth.PayrollBeginDate = Convert.ToDateTime(dr["PayrollBeginDate"]).ToString("yyyy-MM-dd");
                }
                if (dr["PayrollEndDate"] != DBNull.Value)
                {
                    objAttMonth.PayrollEndDate = Convert.ToDateTime(dr["PayrollEndDate"]).ToString("yyyy-MM-dd");
                }
            }
            return objAttMonth;
        }

        /// <summary>
        /// First day after the last locked payroll month, from which attendance may be
        /// recalculated; 1900-01-01 when no month is locked.
        /// </summary>
        public DateTime FetchPayrollBeginDateFromLockedMonth()
        {
            object objLastLockedEnd = eTime_ExecuteScalarWithParameters("SELECT Max(PayrollEndDate) FROM PRoll_Month WHERE IsAttendanceLocked=1", "");
            if (objLastLockedEnd == null || objLastLockedEnd == DBNull.Value)
            {
                return Convert.ToDateTime("1900-01-01 00:00:00");
            }
            return Convert.ToDateTime(objLastLockedEnd).Date.AddDays(1);
        }
    }
}
