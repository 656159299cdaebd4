/*
 * Builds an ESI challan report for a comma-separated set of employee ids over a date range. Two
 * bulk queries load daily statutory amounts and daily present-day records for all requested
 * employees. The loop then filters those in-memory tables per employee, sums their values and
 * writes one challan row for each employee whose details have ISESINo set. The id list and dates
 * go through the two private helpers before being concatenated into the query text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Common;
using TorroTec.Models;
using System.Data.OleDb;
using static Payroll;

using MoreLinq;
using System.Net.Mail;

using System.Device.Location;
using System.Transactions;

namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {
        /// <summary>
        /// Returns the typed challan table inside a list; employee details come from
        /// EmployeeManagement one id at a time, while the amount and day figures come only from the
        /// two tables filled here.
        /// </summary>
        public List<DataTable> ESIDailyChallanReport_Click(string EmployeeIds, string FromDate, string ToDate)
        {
            var DT = new List<DataTable>();
            DataTable DTProll_EmployeeDailyStatuory = new DataTable();
            // For "12, 7,x,,30" this yields "12,7,30", so the IN list holds only integers.
            string strSafeEmployeeIds = SafeEmployeeIdList(EmployeeIds);
            string strSafeFromDate = SafeDateLiteral(FromDate);
            string strSafeToDate = SafeDateLiteral(ToDate);
            // The # delimiters form date literals in the query's SQL dialect, which is why the
            // date helper strips # and apostrophes.
            string cSQl = "SELECT Proll_EmployeeDailyStatuory.EmployeeId, Proll_EmployeeDailyStatuory.AttendanceDate, Proll_EmployeeDailyStatuory.PFEmployeeAmount, Proll_EmployeeDailyStatuory.PFEmployerAmount, Proll_EmployeeDailyStatuory.PFPensionFundAmount, Proll_EmployeeDailyStatuory.EmployeeESIAmount, Proll_EmployeeDailyStatuory.EmployerESI, Proll_EmployeeDailyStatuory.ESIGrossAmount, Proll_EmployeeDailyStatuory.GrossSalaryChallan, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.Team, Employees.Grade FROM Proll_EmployeeDailyStatuory INNER JOIN Employees ON (Proll_EmployeeDailyStatuory.EmployeeId = Employees.EmployeeId) AND (Proll_EmployeeDailyStatuory.EmployeeId = Employees.EmployeeId)  where Employees.EmployeeId in (" + strSafeEmployeeIds + ") and Proll_EmployeeDailyStatuory.AttendanceDate between #" + strSafeFromDate + "# and #" + strSafeToDate + "#";
            SmartOfficePayroll_FillDataTable(cSQl, "", DTProll_EmployeeDailyStatuory, "");
            var DTPRoll_EmployeeDailyActualPresentDays = new DataTable();
            cSQl = "SELECT * from PRoll_EmployeeDailyActualPresentDays  where EmployeeId in (" + strSafeEmployeeIds + ") and AttendanceDate between #" + strSafeFromDate + "# and #" + strSafeToDate + "#";
            SmartOfficePayroll_FillDataTable(cSQl, "", DTPRoll_EmployeeDailyActualPresentDays, "");
            var DTESIChallanReportDataTable = new Payroll.ESIChallanReportDataTable();
            // Iterates the raw input, not the filtered list, so a non-numeric entry the helper
            // dropped reaches Convert.ToInt32 below and throws FormatException; blank entries are
            // skipped.
            foreach (string strTempEmployeeIds in EmployeeIds.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(strTempEmployeeIds))
                {
                    EmployeeManagement EmployeeManagementServices = new EmployeeManagement();
                    Employee Empity = EmployeeManagementServices.GetEmployeeDetails(Convert.ToInt32(strTempEmployeeIds));
                    if (Empity.ISESINo)
                    {
                        var TempESIChallanReportDataTable = DTESIChallanReportDataTable.NewESIChallanReportRow();
                        TempESIChallanReportDataTable.IPNumber = Empity.ESINo;
                        TempESIChallanReportDataTable.IPName = Empity.EmployeeName;
                        string strTempStatus = Empity.Status;
                        // Only employees whose Status is not exactly "Working" get a last working
                        // day, formatted day first.
                        if (strTempStatus != "Working")
                            TempESIChallanReportDataTable.LastWorkingDay = Convert.ToDateTime(Empity.DOR).ToString("dd/MM/yyyy");

                        // Filters the already-loaded tables by employee instead of querying the
                        // database again for each id.
                        DataRow[] SelectemployeeRow = DTProll_EmployeeDailyStatuory.Select("EmployeeId=" + Convert.ToInt32(strTempEmployeeIds));
                        DataRow[] SelectTempDataRow = DTPRoll_EmployeeDailyActualPresentDays.Select("EmployeeId=" + Convert.ToInt32(strTempEmployeeIds));

                        // Both totals start at zero, so an employee with no matching rows in the
                        // range still gets a row with "0" figures.
                        decimal decimalTempESIGrossAmount = 0;
                        decimal decimalTempAbsentdays = 0;

                        foreach (DataRow row in SelectemployeeRow)
                        {
                            decimalTempESIGrossAmount = decimalTempESIGrossAmount + Convert.ToDecimal(row["ESIGrossAmount"]);
                        }
                        foreach (DataRow row in SelectTempDataRow)
                        {
                            decimalTempAbsentdays = decimalTempAbsentdays + Convert.ToDecimal(row["AbsentDays"]);
                        }

                        TempESIChallanReportDataTable.ESIGross = decimalTempESIGrossAmount.ToString();
                        // PayDays is taken from the summed AbsentDays column of the present-days
                        // table.
                        TempESIChallanReportDataTable.PayDays = decimalTempAbsentdays.ToString();
                        TempESIChallanReportDataTable.ReasonCode = "0";

                        // The test compares text, so reason code "2" is set only when the sum
                        // formats exactly as "0" and the employee is not "Working"; otherwise it
                        // stays "0".
                        if (TempESIChallanReportDataTable.PayDays == "0")
                        {
                            if (strTempStatus != "Working")
                            {
                                TempESIChallanReportDataTable.ReasonCode = "2";
                            }
                        }

                        DTESIChallanReportDataTable.AddESIChallanReportRow(TempESIChallanReportDataTable);
                        DT.Add(DTESIChallanReportDataTable);
                    }
                }
            }
            DT.Add(DTESIChallanReportDataTable);

            return DT;
        }

        /// <summary>
        /// Null or empty input is returned unchanged; otherwise each comma-separated piece that
        /// int.TryParse accepts is kept in its normalised form and the rest are dropped.
        /// </summary>
        private static string SafeEmployeeIdList(string EmployeeIds)
        {
            if (string.IsNullOrEmpty(EmployeeIds))
                return EmployeeIds;
            var ids = new List<string>();
            foreach (string strId in EmployeeIds.Split(','))
            {
                int id;
                if (int.TryParse(strId, out id))
                    ids.Add(id.ToString());
            }
            return string.Join(",", ids);
        }

        /// <summary>
        /// Removes every # and apostrophe so the text cannot end the date literal early; null
        /// passes through as null.
        /// </summary>
        private static string SafeDateLiteral(string DateText)
        {
            if (DateText == null)
                return null;
            return DateText.Replace("#", "").Replace("'", "");
        }
    }
}
