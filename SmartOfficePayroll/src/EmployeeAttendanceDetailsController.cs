/*
 * Serves the logged-in employee's attendance, taken from the ESSEmployee stored in
 * Session["objESSEmployee"], so that session entry must be set before any action here runs. Index
 * fills the month and year dropdowns. IndexAsyc and IndexAsycByMonth build a filter string with
 * the date range and employee id, load rows through DataGridDAL, map them to
 * AttnedanceLogViewModel, format dates and durations with ConvertMinuteToProperFormat, and return
 * Kendo grid JSON. IndexAsycDataTable turns the same rows into a single row with one column per
 * day. DashBoardGraph checks a range of up to 30 days and returns the summary counts from
 * AttendanceLogDAL.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;


using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;


namespace SmartOfficePayroll.Controllers
{
    public class EmployeeAttendanceDetailsController : Controller
    {
        /// <summary>
        /// Fills the filter dropdowns and renders the partial view. Month values are two-digit
        /// strings so that IndexAsycByMonth can splice them straight into a "yyyy-MM-dd" date.
        /// </summary>
        public ActionResult Index()
        {
            List<SelectListItem> objSelectListItemMonths = new List<SelectListItem>();
            List<SelectListItem> objSelectListItemYears = new List<SelectListItem>();
            objSelectListItemMonths.Add(new SelectListItem { Text = "Jan", Value = "01" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Feb", Value = "02" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Mar", Value = "03" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Apr", Value = "04" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "May", Value = "05" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Jun", Value = "06" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Jul", Value = "07" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Aug", Value = "08" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Sep", Value = "09" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Oct", Value = "10" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Nov", Value = "11" });
            objSelectListItemMonths.Add(new SelectListItem { Text = "Dec", Value = "12" });

            // Years run from the current year down to two years back, newest first: for a current
            // year Y the list is Y, Y-1, Y-2, so there are three entries.
            int FirstYearItem = System.DateTime.Now.Year - 2;
            for (int i = DateTime.Now.Year; i >= FirstYearItem; i--)
            {
                objSelectListItemYears.Add(new SelectListItem { Text = i.ToString(), Value = i.ToString() });
            }

            ViewBag.objSelectListItemMonths = objSelectListItemMonths;
            ViewBag.objSelectListItemYears = objSelectListItemYears;

            return PartialView();
        }
        /// <summary>
        /// Returns the session employee's attendance rows as Kendo grid JSON, optionally limited to
        /// the FromDate..ToDate range.
        /// </summary>
        public ActionResult IndexAsyc([DataSourceRequest] DataSourceRequest objRequest, string FromDate, string ToDate)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            string strWhere = "";
            // If either bound is blank, no date condition is added and every row for the employee
            // is returned. Both forms end with their own order by clause: newest date first, then
            // by employee id.
            if (string.IsNullOrWhiteSpace(FromDate) || string.IsNullOrWhiteSpace(ToDate))
            {
                strWhere = "Employees.EmployeeId=" + objESSEmployee.EmployeeId.ToString() + "  order by AttendanceDate desc, AttendanceLogs.EmployeeId asc";
            }
            else
            {
                // Both dates are normalised to yyyy-MM-dd and wrapped in # date delimiters. The
                // extra condition stops at 23:59 today, so a ToDate in the future still yields
                // nothing past today.
                strWhere = " AttendanceDate between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "#" +
                    " and AttendanceDate<=#" + DateTime.Now.ToString("yyyy-MM-dd") + " 23:59#" +
                    " and Employees.EmployeeId=" + objESSEmployee.EmployeeId.ToString() + "  order by AttendanceDate desc, AttendanceLogs.EmployeeId asc";
            }

            DataGridDAL objDataGridDAL = new DataGridDAL();
            // "0" is converted to Int16 and passed as the DAL's record-limit argument.
            string s1UpperLimit = "0";

            DataTable dt = new DataTable();
            // A missing IsMultiTableAttendanceLogs setting converts to false. When the setting is
            // true, the formatted bounds are also passed to the DAL as separate arguments;
            // otherwise empty strings are passed.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsMultiTableAttendanceLogs"]) == true)
            {
                dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere, Convert.ToInt16(s1UpperLimit), Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"), "");
            }
            else
            {
                dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere, Convert.ToInt16(s1UpperLimit), "", "", "");
            }

            // Columns are mapped onto AttnedanceLogViewModel properties. The table is not read
            // after this, so it is disposed here.
            List<AttnedanceLogViewModel> data = CommonFunction.ConvertDataTable<AttnedanceLogViewModel>(dt);
            dt.Dispose();

            foreach (AttnedanceLogViewModel obj in data)
            {
                obj.AttendanceDateStr = Convert.ToDateTime(obj.AttendanceDate).ToString("dd-MMM-yyyy");
                // Rebuilding the value from the same ticks with Kind Utc keeps the clock time
                // unchanged, so JSON serialization does not shift it by the server's local offset.
                obj.AttendanceDate = new DateTime(obj.AttendanceDate.Ticks, DateTimeKind.Utc);
                // Both durations are treated as minutes and shown as hh:mm, e.g. 75 becomes
                // "01:15".
                obj.DurationStr = ConvertMinuteToProperFormat(obj.Duration);
                obj.TotalDurationStr = ConvertMinuteToProperFormat(obj.TotalDuration);
            }
            // Applies the grid's paging, sorting and filtering from objRequest to the in-memory
            // list.
            var result = data.ToDataSourceResult(objRequest);

            // Forces a full garbage collection before the response is built. SuppressFinalize
            // stops this controller's finalizer from running.
            GC.Collect();
            GC.SuppressFinalize(this);

            return Json(result, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Works like IndexAsyc, but the range is one whole calendar month built from the Month and
        /// Year strings.
        /// </summary>
        public ActionResult IndexAsycByMonth([DataSourceRequest] DataSourceRequest objRequest, string Month, string Year)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            string FromDate = Year + "-" + Month + "-01";
            // The last day comes from DaysInMonth: Month "04" ends on "-30", and Month "02" ends
            // on "-29" in a leap year.
            string ToDate = Year + "-" + Month + "-" + DateTime.DaysInMonth(Convert.ToInt16(Year), Convert.ToInt16(Month)).ToString();

            string strWhere = "";
            if (string.IsNullOrWhiteSpace(FromDate) || string.IsNullOrWhiteSpace(ToDate))
            {
                strWhere = "Employees.EmployeeId=" + objESSEmployee.EmployeeId.ToString() + "  order by AttendanceDate desc, AttendanceLogs.EmployeeId asc";
            }
            else
            {
                strWhere = " AttendanceDate between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "#" +
                    " and AttendanceDate<=#" + DateTime.Now.ToString("yyyy-MM-dd") + " 23:59#" +
                    " and Employees.EmployeeId=" + objESSEmployee.EmployeeId.ToString() + "  order by AttendanceDate desc, AttendanceLogs.EmployeeId asc";
            }

            DataGridDAL objDataGridDAL = new DataGridDAL();
            SettingsDAL objSettingsDAL = new SettingsDAL();
            string s1UpperLimit = "0";

            DataTable dt = new DataTable();
            // Unlike IndexAsyc, the branch depends on the IsSingleAttTable master setting read
            // through SettingsDAL. When that setting is false, the month bounds are passed to the
            // DAL; when it is true, empty strings are passed.
            if (objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable") == false)
            {
                dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere, Convert.ToInt16(s1UpperLimit), Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"), "");
            }
            else
            {
                dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere, Convert.ToInt16(s1UpperLimit), "", "", "");
            }

            List<AttnedanceLogViewModel> data = CommonFunction.ConvertDataTable<AttnedanceLogViewModel>(dt);
            dt.Dispose();

            foreach (AttnedanceLogViewModel obj in data)
            {
                obj.AttendanceDateStr = Convert.ToDateTime(obj.AttendanceDate).ToString("dd-MMM-yyyy");
                obj.AttendanceDate = new DateTime(obj.AttendanceDate.Ticks, DateTimeKind.Utc);
                obj.DurationStr = ConvertMinuteToProperFormat(obj.Duration);
                obj.TotalDurationStr = ConvertMinuteToProperFormat(obj.TotalDuration);
            }
            var result = data.ToDataSourceResult(objRequest);

            GC.Collect();
            GC.SuppressFinalize(this);

            return Json(result, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Builds a one-row DataTable holding the employee's status code for each day in the range,
        /// and renders it through a full view instead of JSON.
        /// </summary>
        public ActionResult IndexAsycDataTable([DataSourceRequest] DataSourceRequest objRequest, string FromDate, string ToDate)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            string strWhere = "";
            if (string.IsNullOrWhiteSpace(FromDate) || string.IsNullOrWhiteSpace(ToDate))
            {
                strWhere = "Employees.EmployeeId=" + objESSEmployee.EmployeeId.ToString() + "  order by AttendanceDate desc, AttendanceLogs.EmployeeId asc";
            }
            else
            {
                strWhere = " AttendanceDate between #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "#" +
                    " and AttendanceDate<=#" + DateTime.Now.ToString("yyyy-MM-dd") + " 23:59#" +
                    " and Employees.EmployeeId=" + objESSEmployee.EmployeeId.ToString() + "  order by AttendanceDate desc, AttendanceLogs.EmployeeId asc";
            }
            DataGridDAL objDataGridDAL = new DataGridDAL();
            string s1UpperLimit = "0";
            DataTable dt = new DataTable();
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsMultiTableAttendanceLogs"]) == true)
            {
                dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere, Convert.ToInt16(s1UpperLimit), Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"), "");
            }
            else
            {
                dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere, Convert.ToInt16(s1UpperLimit), "", "", "");
            }
            DataTable dataTable = new DataTable();

            // The range is inclusive and each day adds a column named "dd_ddd". For example, the
            // 3rd falling on a Monday gives "03_Mon", with the day name taken from the current
            // culture. A 1st-to-31st range gives 31 columns.
            DateTime currentDate = Convert.ToDateTime(FromDate);
            DateTime currentToDate = Convert.ToDateTime(ToDate);
            while (currentDate <= currentToDate)
            {
                dataTable.Columns.Add(currentDate.ToString("dd") + "_" + currentDate.ToString("ddd"));
                currentDate = currentDate.AddDays(1);
            }

            DateTime currentDateRow = Convert.ToDateTime(FromDate);
            DateTime currentToDateRow = Convert.ToDateTime(ToDate);
            // A single row collects every day's cell. The column names must match those built
            // above exactly, or the indexer will not find the column.
            DataRow row = dataTable.NewRow();

            while (currentDateRow <= currentToDateRow)
            {
                // Looks up logs whose AttendanceDate matches the day and uses the StatusCode of
                // the first match. A day with no log gets an empty string, so every column has a
                // value.
                DataRow drAttendanceLog = dt.Select("AttendanceDate='" + currentDateRow.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                if (drAttendanceLog != null)
                {
                    row[currentDateRow.ToString("dd") + "_" + currentDateRow.ToString("ddd")] = drAttendanceLog["StatusCode"];
                }
                else
                {
                    row[currentDateRow.ToString("dd") + "_" + currentDateRow.ToString("ddd")] = "";
                }
                currentDateRow = currentDateRow.AddDays(1);
            }
            dataTable.Rows.Add(row);

            GC.Collect();
            GC.SuppressFinalize(this);

            return View(dataTable);
        }
        /// <summary>
        /// Rounds the minutes to a whole number with Convert.ToInt64, then formats hours and the
        /// remaining minutes, each padded to two digits. Hours are not wrapped at 24. Examples: 75
        /// gives "01:15", 7 gives "00:07", 1500 gives "25:00", and 59.6 rounds to 60, giving
        /// "01:00".
        /// </summary>
        public string ConvertMinuteToProperFormat(double minuteInDouble)
        {
            string strMinure;
            long minute = Convert.ToInt64(minuteInDouble);
            if (minute >= 60)
            {
                // more than one hour
                strMinure = (minute / 60).ToString().PadLeft(2, '0') + ":" + (minute - (minute / 60) * 60).ToString().PadLeft(2, '0');
            }
            else
            {
                // less than one hour
                if (minute < 10)
                {
                    strMinure = "00:0" + minute.ToString();
                }
                else
                {
                    strMinure = "00:" + minute.ToString();
                }
            }
            return (strMinure);
        }
        /// <summary>
        /// Returns the employee's attendance summary for a date range as JSON. A bad range returns
        /// status false and a text message instead.
        /// </summary>
        [HttpGet]
        public ActionResult DashBoardGraph(string FromDate, string Todate)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;
            DashBoard objDashBoard = new DashBoard();
            string s;

            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            // Only the date parts are compared, so the same day with different times is accepted.
            if (Convert.ToDateTime(FromDate).Date > Convert.ToDateTime(Todate).Date)
            {
                return Json(new { status = false, message = "FromDate should not be greater than Todate." }, JsonRequestBehavior.AllowGet);
            }

            // The day count from CommonFunction.DateDiff_int must fall between 0 and 30 inclusive,
            // or the request is rejected.
            int diff = CommonFunction.DateDiff_int(DateInterval.Day, FromDate, Todate);

            if (diff < 0 || diff > 30)
            {
                return Json(new { status = false, message = "DashBoard can be viewed for max 30 days." }, JsonRequestBehavior.AllowGet);
            }


            // The same app setting as in IndexAsyc decides which DAL query runs. A missing setting
            // reads as false.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsMultiTableAttendanceLogs"]) == true)
            {
                s = objAttendanceLogDAL.GetEmployeeDashBoardDataMultiTable(EmployeeId, FromDate, Todate);
            }
            else
            {
                s = objAttendanceLogDAL.GetEmployeeDashBoardData(EmployeeId, FromDate, Todate);
            }


            // The DAL string is read as comma-separated integers in this order: present, absent,
            // late days, early days, leave days. It needs at least five parts or the indexing
            // below fails.
            string[] arrResult = s.Split(',');

            objDashBoard.Category1 = "Total Present";
            objDashBoard.ValueCategory1 = Convert.ToInt16(arrResult[0]);
            objDashBoard.Category2 = "Total Absent";
            objDashBoard.ValueCategor2 = Convert.ToInt16(arrResult[1]);

            objDashBoard.Category3 = "Total LateByDays";
            objDashBoard.ValueCategory3 = Convert.ToInt16(arrResult[2]);


            objDashBoard.Category4 = "Total EarlyByDays";
            objDashBoard.ValueCategory4 = Convert.ToInt16(arrResult[3]);

            objDashBoard.Category5 = "Total LeaveDays";
            objDashBoard.ValueCategory5 = Convert.ToInt16(arrResult[4]);

            // The response carries the raw comma-separated string in message, with status true.
            return Json(new { status = true, message = s }, JsonRequestBehavior.AllowGet);
        }
    }
}
