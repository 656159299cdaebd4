/*
 * Manager-side leave and attendance actions for the signed-in user held in
 * Session["objESSEmployee"]. A cancellation approval checks posted credentials and the reporting
 * chain before deleting the leave entry. A leave application runs through validation: dates,
 * session, balance, gender, availability, weekly offs and holidays through
 * IsHolidayWeekOffExistsBetween and GetDateForWeekDay, then the monthly cap. Only then is it
 * stored as "Applied" and mailed to each notifier address. ExportAttendanceInfo writes the
 * manager's reporting employees' attendance logs as a CSV download.
 */
namespace SmartOfficePayroll.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Web.Mvc;
    using ralroNor;
    using ralroNor.ClassObj;
    using ralroNor.Data_Access_Layler;
    using Kendo.Mvc.Extensions;
    using Kendo.Mvc.UI;
    public partial class ManagerDetailController : Controller
    {
        /// <summary>
        /// Any non-zero IsApproved counts as approval. A decline changes nothing and still answers
        /// success with "Declined".
        /// </summary>
        public JsonResult EmployeeLeaveCalcelationApproveDecline(string EmployeeLeaveEntryId, int IsApproved, string APIAccountName, string LoginName, string LoginPassword)
        {
            try
            {
                if (Convert.ToBoolean(IsApproved))
                {
                    EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                    ESSEmployee objesslogin;
                    // The posted password is passed through CommonFunction.Encrypt before the
                    // login lookup. The resulting ESSEmployee, not the session, decides who may
                    // approve.
                    new LoginDAL().ESSEmployeeLogin(LoginName, CommonFunction.Encrypt(LoginPassword), out objesslogin, false);
                    // The || short-circuits, so the entry is looked up only after a successful
                    // login. A failed login and an entry whose employee is not among the
                    // approver's ReportingEmployees both give the same not-found answer.
                    if (objesslogin == null || !objesslogin.ReportingEmployees.Contains(objEmployeeLeaveEntryDAL.GetEmployeeLeaveEntryDetails(Convert.ToInt64(EmployeeLeaveEntryId)).EmployeeId.ToString()))
                    {
                        return Json(new { success = false, msg = "Leave entry not found." }, JsonRequestBehavior.AllowGet);
                    }
                    // Approving a cancellation removes the leave entry outright, not just its
                    // status.
                    objEmployeeLeaveEntryDAL.DeleteEmployeeLeaveEntry(Convert.ToInt64(EmployeeLeaveEntryId));
                }
                return Json(new { success = true, msg = Convert.ToBoolean(IsApproved) ? "Approved" : "Declined" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // A non-numeric EmployeeLeaveEntryId or any DAL failure ends here, with the
                // exception message sent to the client.
                return Json(new { success = false, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        //start section for apply leave... 

        public ActionResult ApplyEmployeeLeave()
        {
            // A hard cast, so a missing session entry throws NullReferenceException.
            // strReportingEmployees is spliced into an "in (...)" filter, so it must be a
            // comma-separated id list.
            string lstAuthoriziedIds = ((ESSEmployee)Session["objESSEmployee"]).strReportingEmployees;
            ListDAL objlistDal = new ListDAL();
            ViewBag.LeaveTypeList = objlistDal.GetItems_SelectListItem("ESS_ExtendedLeaveType", "");
            ViewBag.ReprtingEmployeesList = objlistDal.GetItems_SelectListItem("Employee_Working", "EmployeeId in (" + lstAuthoriziedIds + ")");
            return PartialView();
        }
        
        public JsonResult ApplyEmployeeLeave_Click(string EmployeeId, string LeaveTypeId, string FromDate, string ToDate, string LeaveStatus, string LeaveSubCategory, string LeaveBalance, string Remarks, string ApplicableSession, string ReportingManagersMailIds, string NotifierMailIds = "")
        {

            try
            {
                // Each check below returns the first failure with success false. Nothing is stored
                // until every check passes.
                if (ModelState.IsValid)
                {
                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                    // The applicant is the posted EmployeeId, so the gender, joining, category and
                    // cap checks concern that employee, not the signed-in manager.
                    Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
                    EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                    ESSEmployee objEssEmployee = (ESSEmployee)Session["objESSEmployee"];
                    SettingsDAL objSettingsDAL = new SettingsDAL();

                    LeaveType objLeaveType = new LeaveTypeDAL().GetLeaveTypeDetails(Convert.ToInt16(LeaveTypeId));
                    string LeaveList = "";

                    // Only the date parts are compared, so the same day for both bounds is
                    // allowed.
                    if (Convert.ToDateTime(FromDate).Date > Convert.ToDateTime(ToDate).Date)
                    {
                        return Json(new { success = false, msg = "From Date should not be greater than To Date." });
                    }
                    // LeaveStatus is the fraction of a day charged per day, since later day counts
                    // are multiplied by it. Anything under 1 needs Session1 or Session2 rather
                    // than "All".
                    if (Convert.ToDouble(LeaveStatus) < 1 && ApplicableSession == "All")
                    {
                        return Json(new { success = false, msg = "Please select the Session either Session1 or Session2." });
                    }

                    // LeaveBalance is taken as posted. A negative value passes only when the leave
                    // type allows a negative balance.
                    if (Convert.ToDouble(LeaveBalance) < 0 && !Convert.ToBoolean(objLeaveType.IsAllowNegativeBalance))
                    {
                        return Json(new { success = false, msg = "You do not have  balance for this leave type." });
                    }
                    if (string.IsNullOrWhiteSpace(Remarks))
                    {
                        return Json(new { success = false, msg = "Please enter Remark." });
                    }

                    // "All" admits every employee. Any other value must match the employee's
                    // Gender string exactly.
                    if (objLeaveType.Gender != "All")
                    {
                        if (objLeaveType.Gender != objEmployee.Gender)
                        {
                            return Json(new { success = false, msg = objLeaveType.LeaveTypeName + " Leave Type is applicable for " + objLeaveType.Gender + " Employees only. So please select " + objLeaveType.Gender + " Employees only." });
                        }
                    }

                    DateTime DOJ = Convert.ToDateTime(objEmployee.DOJ);
                    DateTime DOC = Convert.ToDateTime(objEmployee.DOC);
                    // For JoiningDate and ConfirmationDate, both ends of the range must fall on or
                    // after that date. An AvailFrom value outside the three handled here skips
                    // this check.
                    if (objLeaveType.AvailFrom == "JoiningDate")
                    {
                        if (Convert.ToDateTime(FromDate) < DOJ || Convert.ToDateTime(ToDate) < DOJ)
                        {
                            return Json(new { success = false, msg = "You cannot avail this leave type due to AvailFrom 'After Date Of Joining'." });
                        }
                    }
                    else if (objLeaveType.AvailFrom == "ConfirmationDate")
                    {

                        if (Convert.ToDateTime(FromDate) < DOC || Convert.ToDateTime(ToDate) < DOC)
                        {
                            return Json(new { success = false, msg = "You cannot avail this leave type due to AvailFrom 'After Date Of Confirmation'." });
                        }
                    }
                    else if (objLeaveType.AvailFrom == "AfterEmploymentCompleted")
                    {
                        // Service days run from joining to today, not to the leave start. They
                        // must reach AvailAfterDaysEmployment.
                        if (CommonFunction.DateDiff_int(DateInterval.Day, DOJ.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")) < objLeaveType.AvailAfterDaysEmployment)
                        {
                            return Json(new { success = false, msg = "You cannot avail this leave type due to AvailFrom 'After Employment Completion'." });
                        }
                    }
                    //Verify weekoff and holiday 
                    string strMsg = IsHolidayWeekOffExistsBetween(objEmployee.CategoryId, Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate));
                    // Any weekly off or holiday inside the range refuses the whole application.
                    // The message lists every such day.
                    if (!string.IsNullOrWhiteSpace(strMsg))
                    {
                        return Json(new { success = false, msg = strMsg });
                    }
                    bool IsCTakeUnlimitedLe = false;
                    // When IsCTakeUnlimitedLe returns true, the per-month cap below is skipped.
                    IsCTakeUnlimitedLe = objEmployeeDAL.IsCTakeUnlimitedLe(EmployeeId);
                    //MaxTakePerMonth check...
                    if (objLeaveType.MaxTakePerMonth > 0 && IsCTakeUnlimitedLe == false)
                    {
                        DateTime fromDate;
                        DateTime toDate;
                        string strFromDate;
                        string strToDate;
                        fromDate = Convert.ToDateTime(FromDate);
                        // These month bounds are built without zero padding, so the month prints
                        // as a single digit for January to September.
                        strFromDate = fromDate.Year + "-" + fromDate.Month + "-01";
                        strToDate = fromDate.Year + "-" + fromDate.Month + "-" + DateTime.DaysInMonth(fromDate.Year, fromDate.Month);
                        toDate = Convert.ToDateTime(ToDate);
                        // Leave already counted for this type in FromDate's whole month. The
                        // requested days are added to it.
                        double LeaveCount = objEmployeeLeaveEntryDAL.GetEmployeeLeaveCountByDate(EmployeeId.ToString(), objLeaveType.LeaveTypeId.ToString(), strFromDate, strToDate);
                        if (fromDate.Month == toDate.Month && fromDate.Year == toDate.Year)
                        {
                            // Example: cap 3, existing 2, a request for the 4th and 5th gives 2 +
                            // (1+1)*1 = 4, so it is refused. With LeaveStatus 0.5 it gives 2 +
                            // 2*0.5 = 3, which is allowed because the test is strictly greater.
                            LeaveCount = LeaveCount + ((CommonFunction.DateDiff(DateInterval.Day, fromDate.ToString("yyyy-MM-dd"), toDate.ToString("yyyy-MM-dd")) + 1) * Convert.ToDouble(LeaveStatus));
                        }
                        else
                        {
                            // The first month is charged only from FromDate to its last day. Each
                            // later month is handled in the loop, e.g. the 30th of a 31-day month
                            // to the 2nd of the next charges 2 days to each month.
                            LeaveCount = LeaveCount + ((CommonFunction.DateDiff(DateInterval.Day, fromDate.ToString("yyyy-MM-dd"), Convert.ToDateTime(strToDate).ToString("yyyy-MM-dd")) + 1) * Convert.ToDouble(LeaveStatus));
                            DateTime monthStart = new DateTime(fromDate.Year, fromDate.Month, 1).AddMonths(1);
                            while (monthStart <= toDate.Date)
                            {
                                DateTime monthEnd = monthStart.AddMonths(1).AddDays(-1);
                                // The existing count covers the full month, queried before
                                // monthEnd is clamped to ToDate.
                                double MonthLeaveCount = objEmployeeLeaveEntryDAL.GetEmployeeLeaveCountByDate(EmployeeId.ToString(), objLeaveType.LeaveTypeId.ToString(), monthStart.Year + "-" + monthStart.Month + "-01", monthEnd.Year + "-" + monthEnd.Month + "-" + monthEnd.Day);
                                if (monthEnd > toDate.Date)
                                    monthEnd = toDate.Date;
                                // Only the requested days up to ToDate are charged to the final
                                // month.
                                MonthLeaveCount = MonthLeaveCount + ((CommonFunction.DateDiff(DateInterval.Day, monthStart.ToString("yyyy-MM-dd"), monthEnd.ToString("yyyy-MM-dd")) + 1) * Convert.ToDouble(LeaveStatus));
                                // Each later month is checked as soon as it is totalled. The first
                                // month is checked after the loop.
                                if (MonthLeaveCount > objLeaveType.MaxTakePerMonth)
                                {
                                    return Json(new { success = false, msg = "you cannot avail this leave type due to max take Limit." });
                                }
                                monthStart = monthStart.AddMonths(1);
                            }
                        }
                        if (LeaveCount > objLeaveType.MaxTakePerMonth)
                        {
                            return Json(new { success = false, msg = "you cannot avail this leave type due to max take Limit." });
                        }
                    }
                    //MaxTakePerMonth check end...
                    string strResult = string.Empty;

                    // One entry per request. The single EmployeeId string goes into both
                    // EmployeeCodes and EmployeeIds.
                    EmployeeLeaveEntry objEmployeeLeaveEntry = new EmployeeLeaveEntry();
                    objEmployeeLeaveEntry.EmployeeCodes = new ArrayList();
                    objEmployeeLeaveEntry.EmployeeIds = new ArrayList();
                    objEmployeeLeaveEntry.LeaveStatus = LeaveStatus;
                    objEmployeeLeaveEntry.LeaveDuration = 0;
                    objEmployeeLeaveEntry.EmployeeCodes.Add(EmployeeId.ToString());
                    objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());
                    objEmployeeLeaveEntry.LeaveTypeId = Convert.ToInt16(LeaveTypeId);
                    objEmployeeLeaveEntry.LeaveDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
                    objEmployeeLeaveEntry.ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
                    // Convert.ToInt16(false) is 0, so the entry starts unapproved with no
                    // approver.
                    objEmployeeLeaveEntry.IsApproved = Convert.ToInt16(false);
                    objEmployeeLeaveEntry.ApprovedBy = "";
                    objEmployeeLeaveEntry.Remarks = Remarks;
                    objEmployeeLeaveEntry.Reason = Remarks;
                    objEmployeeLeaveEntry.LeaveSubCategory = LeaveSubCategory;
                    objEmployeeLeaveEntry.ContactNumber = "";
                    // The modifier is the signed-in user, who may differ from the applicant.
                    objEmployeeLeaveEntry.LastModifiedBy = objEssEmployee.EmployeeName + "(" + objEssEmployee.EmployeeCode + ")";
                    objEmployeeLeaveEntry.LastModifiedBy_EmployeeId = objEssEmployee.EmployeeId.ToString();
                    objEmployeeLeaveEntry.ApplicableSession = ApplicableSession;
                    objEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    objEmployeeLeaveEntry.LeaveApplicationStatus = "Applied";
                    objEmployeeLeaveEntry.AppliedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    objEmployeeLeaveEntry.AttachmentFileName = "";

                    // A blank result or one containing "Success" (case-sensitive) counts as
                    // stored. Any other text goes back as the error message.
                    strResult = strResult = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(objEmployeeLeaveEntry, "");
                    if (!string.IsNullOrWhiteSpace(strResult) && !strResult.Contains("Success"))
                    {
                        return Json(new { success = false, msg = strResult });
                    }
                    else
                    {
                        #region Send Mail to Manager

                        // The default "" splits to a single blank item, which is skipped. Each
                        // non-blank address gets its own mail.
                        foreach (string item in NotifierMailIds.Split(','))
                        {
                            if (item.Trim() != "")
                            {
                                string strBody = "";
                                strBody += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Leave Application:</b> </td></tr></table>";
                                strBody += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><hr /></td></tr><tr><td> Dear Sir,</td></tr><tr><td><br />" + objEmployee.EmployeeName + " has applied for the Leave. Leave Details are as Below<br /><br /></td></tr></table>";
                                strBody += "<table align='center'>";
                                strBody += "<tr><td> LeaveType</td><td>" + objLeaveType.LeaveTypeName + "</td> </tr>";
                                strBody += "<tr><td> From Date</td><td>" + Convert.ToDateTime(FromDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                                strBody += "<tr><td> To Date</td><td>" + Convert.ToDateTime(ToDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                                // Uses the same (day difference + 1) * LeaveStatus count as the
                                // cap check, e.g. three days at 0.5 shows 1.5.
                                strBody += "<tr><td> Number of days</td><td>" + ((CommonFunction.DateDiff_int(DateInterval.Day, FromDate, ToDate) + 1) * Convert.ToDouble(LeaveStatus)).ToString() + "</td> </tr>";
                                strBody += "<tr><td> Remarks</td><td>" + Remarks + "</td> </tr>";
                                strBody += "</table>";
                                strBody += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                                // Mail settings are read again for every recipient.
                                Maildetail objMaildetail = objSettingsDAL.GetMailSettingsDetails();
                                // The subject carries FromDate and ToDate as posted, while the
                                // body shows them reformatted as dd-MMM-yyyy.
                                string strSubject = "Vacation Plan From " + FromDate + " To " + ToDate;
                                CommonFunction.SendmailString_Async(objMaildetail.email, objMaildetail.SMTPHost, Convert.ToInt16(objMaildetail.Port), Convert.ToBoolean(objMaildetail.EnableSSL), objMaildetail.DisplayName, objMaildetail.SMTPUserName, objMaildetail.SMTPPassword, item, strSubject, strBody, true, false, LeaveList);
                            }
                        }
                        #endregion Send Mail to Manager
                        return Json(new { success = true, msg = "Leave Applied Successfully." });
                    }
                }
                else
                {
                    // All binding errors are joined one per line into a single message.
                    string strMsgAlert = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, msg = strMsgAlert });
                }
            }
            catch (Exception ex)
            {
                // Any exception, including unparsable dates or numbers, becomes a failure message.
                return Json(new { success = false, msg = ex.Message });
            }
        }
        /// <summary>
        /// Returns "" when no weekly off or holiday falls in the range. Otherwise it returns one
        /// "&lt;/br&gt;"-terminated line per hit, so a day that is both a weekly off and a holiday
        /// appears twice.
        /// </summary>
        private string IsHolidayWeekOffExistsBetween(int categoryid, DateTime FromDate, DateTime ToDate)
        {
            // With validation switched off in master settings, every range passes.
            if (Convert.ToBoolean(new SettingsDAL().GetMasterSettingsDetails().IsValidateWoHoExists) == false)
                return "";
            string strMsg = "";
            Category objcategory = new CategoryDAL().GetCategory(categoryid);
            DataGridDAL objDataGridDAL = new DataGridDAL();
            ESSEmployee objESS = (ESSEmployee)Session["objESSEmployee"];

            // Company 0 holidays apply alongside the session user's company. Only Mandatory
            // holidays block, and the holiday group comes from the session user, while the weekly
            // offs come from the applicant's category.
            string strWhere = "Holidays.CompanyId in(0," + objESS.CompanyId + ") and HolidayType='Mandatory'";
            if (!string.IsNullOrEmpty(objESS.HolidayGroup) && objESS.HolidayGroup != "0")
            {
                strWhere += " and HolidayGroupId=" + objESS.HolidayGroup;
            }
            if (strWhere.EndsWith(" and "))
                strWhere = strWhere.Remove(strWhere.LastIndexOf("and"));
            string MaxRecordsShowSetting = "0";
            DataTable dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("Holiday", strWhere, Convert.ToInt16(MaxRecordsShowSetting), "", "", "");

            // FromDate is a by-value copy, so stepping it a day at a time leaves the caller's date
            // untouched.
            while (FromDate <= ToDate)
            {
                if (Convert.ToBoolean(objcategory.IsWeeklyOff1))
                {
                    string strWeeklyOffDay = objcategory.WeeklyOff1Day;
                    // The first weekly off is compared with the culture-formatted full day name,
                    // so WeeklyOff1Day must be stored in the server's culture.
                    if (FromDate.ToString("dddd").Equals(strWeeklyOffDay))
                    {
                        strMsg += FromDate.ToString("dd-MMM-yyy") + " weekly off exist.</br>";
                    }
                }
                if (Convert.ToBoolean(objcategory.IsWeeklyOff2))
                {
                    string strWeeklyOffDay = objcategory.WeeklyOff2Day;
                    string strWeeklyOff2Days = objcategory.WeeklyOff2days;
                    // The second weekly off uses the English DayOfWeek name plus a week-of-month
                    // digit. For example, with WeeklyOff2days "2,4", a Saturday on the 10th gives
                    // "2" and matches. The test is a substring Contains.
                    if (FromDate.DayOfWeek.ToString() == strWeeklyOffDay && strWeeklyOff2Days.Contains(GetDateForWeekDay(FromDate)))
                    {
                        strMsg += FromDate.ToString("dd-MMM-yyy") + " weekly off exist.</br>";
                    }
                }
                // Matches a holiday by date alone through a DataTable filter on the holiday list
                // loaded above.
                if (dt.Select("HolidayDate='" + FromDate.ToString("yyyy-MM-dd") + "'").FirstOrDefault() != null)
                {
                    strMsg += FromDate.ToString("dd-MMM-yyy") + " Holiday exist.</br>";
                }
                FromDate = FromDate.AddDays(1);
            }
            return strMsg;
        }
        [HttpGet]
        public FileResult ExportAttendanceInfo(string FromDate, string ToDate)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
                // Non-managers get an empty file, since nothing is appended.
                if (objESSEmployee.IsManager)
                {
                    string ManagerAllRepEmployeesIds = "";
                    foreach (string item in objESSEmployee.ReportingEmployees)
                    {
                        ManagerAllRepEmployeesIds += item + ",";
                    }
                    // Drops the trailing comma left by the join loop.
                    if (ManagerAllRepEmployeesIds.EndsWith(","))
                        ManagerAllRepEmployeesIds = ManagerAllRepEmployeesIds.Remove(ManagerAllRepEmployeesIds.LastIndexOf(","));
                    // Parsing and reformatting the dates keeps the filter to yyyy-MM-dd literals,
                    // and an unparsable date throws into the catch below.
                    string strSafeFromDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
                    string strSafeToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
                    string strWhere1 = "Employees.EmployeeId in(" + ManagerAllRepEmployeesIds + ")  and AttendanceDate between #" + strSafeFromDate + "# and #" + strSafeToDate + "#  order by AttendanceDate desc,AttendanceLogs.EmployeeId";
                    DataGridDAL objDataGridDAL = new DataGridDAL();
                    DataTable dt = new DataTable();

                    string MaxRecordsShowSetting = "0";

                    // IsSingleAttTable false selects multi-table mode. That branch passes the
                    // dates as posted, not the reformatted ones.
                    if (!new SettingsDAL().GetSettingsScalerBool("MasterSettings", "IsSingleAttTable"))
                    {
                        dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere1, Convert.ToInt16(MaxRecordsShowSetting), FromDate, ToDate, "");
                    }
                    else
                    {
                        dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere1, Convert.ToInt16(MaxRecordsShowSetting), "", "", "");
                    }

                    sb.AppendLine("AttendanceDate,EmployeeCode,EmployeeName,ShiftCode,InTime,OutTime,T Duration,LateBy,EarlyBy,PunchRecords,Status");
                    foreach (DataRow dr in dt.Rows)
                    {
                        string AttendanceDate = Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy");
                        string EmployeeCode = dr["EmployeeCode"].ToString();
                        string EmployeeName = dr["EmployeeName"].ToString();
                        string ShiftCode = dr["ShiftCode"].ToString();
                        // Missing punch times print as "00:00" rather than blank.
                        string InTime = dr["InTime"] == DBNull.Value ? "00:00" : dr["InTime"].ToString();
                        string OutTime = dr["OutTime"] == DBNull.Value ? "00:00" : dr["OutTime"].ToString();

                        string TotalDuration = ConvertMinuteToProperFormat(Convert.ToDouble(dr["TotalDuration"]));
                        string LateBy = ConvertMinuteToProperFormat(Convert.ToDouble(dr["LateBy"]));
                        string EarlyBy = ConvertMinuteToProperFormat(Convert.ToDouble(dr["EarlyBy"]));
                        // Commas inside the punch list become '|', so the punches stay in one CSV
                        // column.
                        string PunchTime = dr["PunchRecords"] == DBNull.Value ? "" : dr["PunchRecords"].ToString().Replace(",", "|");
                        // Fraction glyphs in the status are spelled out as text, e.g. "½" becomes
                        // "1/2".
                        string Status = dr["StatusCode"].ToString().Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                        sb.AppendLine(AttendanceDate + "," + EmployeeCode + "," + EmployeeName + "," + ShiftCode + "," + InTime + "," + OutTime + "," + TotalDuration + "," + LateBy + "," + EarlyBy + "," + PunchTime + "," + Status);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Whatever was appended before an exception is still returned. UTF8Encoding() here
            // writes no byte-order mark.
            return File(new UTF8Encoding().GetBytes(sb.ToString()), "application/octet-stream", "EmployeeAttendanceLog.csv");
        }


        public ActionResult MyEmployeeTimeSheetIndex()
        {
            return PartialView();
        }

        /// <summary>
        /// Maps a day of month to its week number as text: days 1–7 give "1", 8–14 give "2", 15–21
        /// give "3", 22–28 give "4", and 29–31 give "5".
        /// </summary>
        private string GetDateForWeekDay(DateTime dtSat)
        {
            if (dtSat.Day >= 1 && dtSat.Day <= 7)
            {
                return "1";
            }
            else if (dtSat.Day >= 8 && dtSat.Day <= 14)
            {
                return "2";
            }
            else if (dtSat.Day >= 15 && dtSat.Day <= 21)
            {
                return "3";
            }
            else if (dtSat.Day >= 22 && dtSat.Day <= 28)
            {
                return "4";
            }
            else
            {
                return "5";
            }

        }
    }
}
