/*
 * Helpers that classify one attendance day, held in a ProcessAttLogs record, as holiday, weekly
 * off, leave, comp-off or special off, and then derive the per-session P1/P2/P3 statuses and the
 * day status from punches. The lookups filter this class's in-memory tables
 * (Employee_HolidayDetails, Employee_EmployeeShift, Employee_EmployeeLeaveDetails,
 * Employee_EmployeeSpecialDetails and others) and read or write the shared App_* shift, category
 * and settings fields, so those must be loaded for the employee and date first. The flags feed
 * each other: IsWeeklyOff acts only while Holiday is 0, IsOnLeave can skip days already flagged
 * holiday or weekly off, and SetP1P2P3Status reads the Holiday, WeeklyOff, IsOnLeave, IsOnCompOff
 * and IsonSpecialOff values the other methods set. IsOnSpecialOff also appends in and out rows to
 * Employee_DeviceLogsDetails. GetPreviousDayOutDateTime is the one database query, for the latest
 * recorded out time before a date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ralroNor.ClassObj;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
        #region Common
        /// <summary>
        /// Returns the out date-time of the latest attendance log before AttendanceDate whose
        /// OutTime is not '00:00', through eTime_ExecuteScalarDateTime. Both strings are validated
        /// before any SQL is built.
        /// </summary>
        public DateTime GetPreviousDayOutDateTime(string EmployeeId,string AttendanceDate)
        {
            long employeeIdValue;
            // A non-numeric id such as "12A" fails here and throws, so the text that goes into the
            // query is always a whole number.
            if (!long.TryParse(EmployeeId, out employeeIdValue))
            {
                throw new ArgumentException("EmployeeId must be numeric.", "EmployeeId");
            }
            DateTime attendanceDateValue;
            // DateTime.TryParse reads the text with the current culture, so which day an ambiguous
            // day/month string means depends on that culture.
            if (!DateTime.TryParse(AttendanceDate, out attendanceDateValue))
            {
                throw new ArgumentException("AttendanceDate must be a valid date.", "AttendanceDate");
            }
            // The employee id is put into the query only in its parsed numeric form. The date is
            // inserted as the caller's original text, except in the Oracle form, which uses the
            // parsed value.
            string employeeIdText = employeeIdValue.ToString(CultureInfo.InvariantCulture);

            //Punch Out DateTime of Previous Day
            string strPunchOutTime = "Select top 1 OutTimeDateTime from attendanceLogs where EmployeeId=" + employeeIdText + " and AttendanceDate<#" + AttendanceDate + "# and OutTime<>'00:00' order by AttendanceDate desc";
            // The Oracle form limits rows with ROWNUM instead of TOP 1. ROWNUM is applied to the
            // already ordered subquery, so the row returned is the latest one.
            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                strPunchOutTime = "Select OutTimeDateTime from (Select OutTimeDateTime from attendanceLogs where EmployeeId=" + employeeIdText + " and AttendanceDate<TO_DATE('" + attendanceDateValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "','YYYY-MM-DD HH24:MI:SS') and OutTime<>'00:00' order by AttendanceDate desc) where ROWNUM <= 1";
            }
            return eTime_ExecuteScalarDateTime(strPunchOutTime, "");
        }

        private void Message(string message)
        {
        }

        private void WriteLog(string Message)
        {
        }

        private void WriteLog2(string message)
        {
        }


        private void WriteLog3(string Error)
        {
        }

        /// <summary>
        /// Replaces only the first occurrence of search. For example, ReplaceFirst("a-b-c", "-",
        /// "+") gives "a+b-c". When search is not found the text comes back unchanged. An empty
        /// search matches at index 0, so replace is put in front of the text.
        /// </summary>
        public string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        /// <summary>
        /// Builds the session statuses for one day from AttCalculationP1P2Punch, the shift's break
        /// times and the day flags. It may then rewrite the day's Status, StatusCode, Present and
        /// Absent from the P1/P2 result.
        /// </summary>
        public void SetP1P2P3Status(ProcessAttLogs objAttendanceLogs)
        {
            // In/out times and durations are cleared first so values from an earlier day are not
            // kept. The P1/P2/P3 status strings are not cleared here, so a branch that sets
            // nothing keeps the earlier status.
            objAttendanceLogs.P1InTime = "";
            objAttendanceLogs.P1OutTime = "";
            objAttendanceLogs.P1Duration = 0;
            objAttendanceLogs.P2InTime = "";
            objAttendanceLogs.P2OutTime = "";
            objAttendanceLogs.P2Duration = 0;

            try
            {
                // With no punch list, only the cleared times and durations above take effect.
                if (objAttendanceLogs.AttCalculationP1P2Punch != null)
                {
                    List<DateTime> punches = new List<DateTime>();

                    if (App_Shift_Break1)
                    {
                        //Session1 Punches                    
                        punches = new List<DateTime>();
                        // Session 1 keeps punches from shift begin minus
                        // App_Shift_PunchBeginDuration minutes up to Break1BeginTime inclusive.
                        // With a 09:00 begin, 30 minutes and a 13:00 break, that is 08:30 to
                        // 13:00. FindAll keeps list order, so punches[0] and punches[1] below are
                        // the first two in that order.
                        punches = objAttendanceLogs.AttCalculationP1P2Punch.FindAll(delegate (DateTime PunchDate) { return PunchDate >= App_Shift_BeginTime.AddMinutes(-App_Shift_PunchBeginDuration) && PunchDate <= App_Shift_Break1BeginTime; });

                        // A leave or comp-off applied to Session1 outranks any punches, and the
                        // session status becomes the leave code.
                        if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.ApplicableSession == "Session1")
                        {
                            objAttendanceLogs.P1Status = objAttendanceLogs.LeaveType;
                        }
                        else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.ApplicableSession == "Session1")
                        {
                            objAttendanceLogs.P1Status = objAttendanceLogs.LeaveType;
                        }
                        else if (punches.Count > 0)
                        {
                            objAttendanceLogs.P1Status = "P";
                        }
                        else if (objAttendanceLogs.WeeklyOff == 1 && punches.Count == 0)
                        {
                            objAttendanceLogs.P1Status = "WO";
                        }

                        objAttendanceLogs.P1Duration = 0;

                        if (punches.Count > 0)
                        {
                            objAttendanceLogs.P1InTime = punches[0].ToString("HH:mm:ss");
                        }
                        if (punches.Count > 1)
                        {
                            objAttendanceLogs.P1OutTime = punches[1].ToString("HH:mm:ss");
                            // P1Duration comes from the first two session punches, formatted as
                            // full date-times so that a pair crossing midnight still carries both
                            // days. It is compared later with the minute thresholds.
                            objAttendanceLogs.P1Duration = CommonFunction.DateDiff_int(DateInterval.Minute, punches[0].ToString("yyyy-MM-dd HH:mm:ss"), punches[1].ToString("yyyy-MM-dd HH:mm:ss"));

                        }

                        //Session2 Punches
                        punches = new List<DateTime>();
                        // The second half of this condition is true for every punch, so the shift
                        // end sets no upper bound. Session 2 is every punch strictly after
                        // Break1BeginTime plus App_Shift_Break1PunchEndAfter minutes. With a 13:00
                        // break and 30 minutes, a punch at 13:15 is in neither session.
                        punches = objAttendanceLogs.AttCalculationP1P2Punch.FindAll(delegate (DateTime PunchDate) { return PunchDate > App_Shift_Break1BeginTime.AddMinutes(App_Shift_Break1PunchEndAfter) && (PunchDate <= App_Shift_EndTime || PunchDate > App_Shift_EndTime); });

                        if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.ApplicableSession == "Session2")
                        {
                            objAttendanceLogs.P2Status = objAttendanceLogs.LeaveType;
                        }
                        else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.ApplicableSession == "Session2")
                        {
                            objAttendanceLogs.P2Status = objAttendanceLogs.LeaveType;
                        }
                        else if (punches.Count > 0)
                        {
                            objAttendanceLogs.P2Status = "P";
                        }
                        else if (objAttendanceLogs.WeeklyOff == 1 && punches.Count == 0)
                        {
                            objAttendanceLogs.P2Status = "WO";
                        }

                        objAttendanceLogs.P2Duration = 0;

                        if (punches.Count > 0)
                        {
                            objAttendanceLogs.P2InTime = punches[0].ToString("HH:mm:ss");
                        }
                        if (punches.Count > 1)
                        {
                            objAttendanceLogs.P2OutTime = punches[1].ToString("HH:mm:ss");

                            objAttendanceLogs.P2Duration = CommonFunction.DateDiff_int(DateInterval.Minute, punches[0].ToString("yyyy-MM-dd HH:mm:ss"), punches[1].ToString("yyyy-MM-dd HH:mm:ss"));

                        }
                    }



                    // P3 is set only for shifts with two breaks: "P" when the day's StatusCode is
                    // "P", and "P(OD)" for an out-of-station special off.
                    if (App_Shift_Break1 && App_Shift_Break2)
                    {
                        if (objAttendanceLogs.StatusCode == "P")
                        {
                            objAttendanceLogs.P3Status = "P";
                        }
                        if (Convert.ToBoolean(objAttendanceLogs.IsonSpecialOff) && objAttendanceLogs.OutDoorType == "Out of Station")
                        {
                            objAttendanceLogs.P3Status = "P(OD)";
                        }
                    }

                    // Whole-day overrides in order, where the first match wins. An out-of-station
                    // special off beats everything. Present and Absent are doubles and can be 0.5,
                    // so a half day matches none of the "== 1" tests.
                    if (Convert.ToBoolean(objAttendanceLogs.IsonSpecialOff) && objAttendanceLogs.OutDoorType == "Out of Station")
                    {
                        objAttendanceLogs.P1Status = "P(OD)";
                        objAttendanceLogs.P2Status = "P(OD)";
                        objAttendanceLogs.P3Status = "P(OD)";
                    }
                    else if (objAttendanceLogs.Present == 1 && App_Shift_Break1 == false)
                    {
                        objAttendanceLogs.P1Status = "P";
                        objAttendanceLogs.P2Status = "P";
                        objAttendanceLogs.P3Status = "P";
                    }
                    else if (objAttendanceLogs.Absent == 1)
                    {
                        objAttendanceLogs.P1Status = "A";
                        objAttendanceLogs.P2Status = "A";
                        objAttendanceLogs.P3Status = "A";
                    }//WO***
                    else if (objAttendanceLogs.WeeklyOff == 1 && objAttendanceLogs.Present == 0)
                    {
                        objAttendanceLogs.P1Status = "WO";
                        objAttendanceLogs.P2Status = "WO";
                        objAttendanceLogs.P3Status = "WO";
                    }//HO
                    else if (objAttendanceLogs.Holiday == 1 && objAttendanceLogs.Present == 0)
                    {
                        objAttendanceLogs.P1Status = "HO";
                        objAttendanceLogs.P2Status = "HO";
                        objAttendanceLogs.P3Status = "HO";
                    }//Leave
                    else if (objAttendanceLogs.IsOnLeave == 1 && objAttendanceLogs.Present == 0)
                    {
                        objAttendanceLogs.P1Status = objAttendanceLogs.LeaveType;
                        objAttendanceLogs.P2Status = objAttendanceLogs.LeaveType;
                        objAttendanceLogs.P3Status = objAttendanceLogs.LeaveType;
                    }//Leave
                    else if (objAttendanceLogs.IsOnCompOff == 1 && objAttendanceLogs.Present == 0)
                    {
                        objAttendanceLogs.P1Status = objAttendanceLogs.LeaveType;
                        objAttendanceLogs.P2Status = objAttendanceLogs.LeaveType;
                        objAttendanceLogs.P3Status = objAttendanceLogs.LeaveType;
                    }


                    // This rule runs after the overrides above, so it can turn a weekly-off
                    // session into "A" whenever that session's duration is 0.
                    if (App_MasterSettings_IsSetStatusAsP1P2 && App_Shift_Break1)
                    {
                        // A day counts as fully off when P1 is "HO", or when a leave or comp-off
                        // covers the whole day (LeaveStatus 1) with no presence. Only P1Status is
                        // checked for the holiday case.
                        bool isFullDayOff = objAttendanceLogs.P1Status == "HO" || ((objAttendanceLogs.IsOnLeave == 1 || objAttendanceLogs.IsOnCompOff == 1) && objAttendanceLogs.Present == 0 && Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 1);

                        if (objAttendanceLogs.P1Duration == 0 && !isFullDayOff)
                        {
                            objAttendanceLogs.P1Status = "A";
                        }

                        if (objAttendanceLogs.P2Duration == 0 && !isFullDayOff)
                        {
                            objAttendanceLogs.P2Status = "A";
                        }

                        // Minute thresholds per session: below HalfDayMins gives "A", otherwise
                        // below FullDayMins gives "½P". With 120 and 210, a 90-minute session
                        // becomes A, 180 becomes ½P and 240 is left alone. A threshold of 0 turns
                        // its step off.
                        if (objAttendanceLogs.P1Duration > 0 && App_Category_P1P2_HalfDayMins > 0 && objAttendanceLogs.P1Duration < App_Category_P1P2_HalfDayMins)
                        {
                            objAttendanceLogs.P1Status = "A";
                        }
                        else if ((objAttendanceLogs.P1Duration > 0 && App_Category_P1P2_FullDayMins > 0) && objAttendanceLogs.P1Duration < App_Category_P1P2_FullDayMins)
                        {
                            objAttendanceLogs.P1Status = "½P";
                        }

                        if (objAttendanceLogs.P2Duration > 0 && App_Category_P1P2_HalfDayMins > 0 && objAttendanceLogs.P2Duration < App_Category_P1P2_HalfDayMins)
                        {
                            objAttendanceLogs.P2Status = "A";
                        }
                        else if ((objAttendanceLogs.P2Duration > 0 && App_Category_P1P2_FullDayMins > 0) && objAttendanceLogs.P2Duration < App_Category_P1P2_FullDayMins)
                        {
                            objAttendanceLogs.P2Status = "½P";
                        }

                        // A half-day leave (LeaveStatus 0.5) runs after the thresholds, so it
                        // replaces its session's status with "L(code)" even when that session had
                        // no punches.
                        if ((objAttendanceLogs.IsOnLeave > 0) && Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.5)
                        {
                            if (objAttendanceLogs.ApplicableSession == "Session1")
                            {
                                objAttendanceLogs.P1Status = "L(" + objAttendanceLogs.LeaveType + ")";
                            }
                            if (objAttendanceLogs.ApplicableSession == "Session2")
                            {
                                objAttendanceLogs.P2Status = "L(" + objAttendanceLogs.LeaveType + ")";
                            }
                        }

                        if ((objAttendanceLogs.IsOnCompOff > 0) && Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.5)
                        {
                            if (objAttendanceLogs.ApplicableSession == "Session1")
                            {
                                objAttendanceLogs.P1Status = "L(" + objAttendanceLogs.LeaveType + ")";
                            }
                            if (objAttendanceLogs.ApplicableSession == "Session2")
                            {
                                objAttendanceLogs.P2Status = "L(" + objAttendanceLogs.LeaveType + ")";
                            }
                        }

                        // Exactly one "P" and one "A" makes a half-present day. A "½P" session
                        // does not count as "P" here. On a weekly off, Absent is left unchanged.
                        if ((objAttendanceLogs.P1Status == "P" && objAttendanceLogs.P2Status == "A") || (objAttendanceLogs.P1Status == "A" && objAttendanceLogs.P2Status == "P"))
                        {
                            if (objAttendanceLogs.WeeklyOff == 1)
                            {
                                objAttendanceLogs.DetailedStatus = "Half Present Due to P1 P2 Status";
                                objAttendanceLogs.Status = "1/2Present On WeeklyOff";
                                objAttendanceLogs.DetailedStatusCode = "½P(WO)";
                                objAttendanceLogs.StatusCode = "½P(WO)";
                                objAttendanceLogs.Present = 0.5;
                            }
                            else
                            {
                                objAttendanceLogs.Status = "1/2Present";
                                objAttendanceLogs.StatusCode = "½P";
                                objAttendanceLogs.Present = 0.5;
                                objAttendanceLogs.Absent = 0.5;
                                objAttendanceLogs.DetailedStatus = "Half Present Due to P1 P2 Status";
                                objAttendanceLogs.DetailedStatusCode = "½P";
                            }
                        }

                        // Both sessions absent. On a weekly off the code becomes "WOA" and, as
                        // above, Absent is not touched.
                        if (objAttendanceLogs.P1Status == "A" && objAttendanceLogs.P2Status == "A")
                        {

                            if (objAttendanceLogs.WeeklyOff == 1)
                            {
                                objAttendanceLogs.Status = "Weekly Off Absent";
                                objAttendanceLogs.StatusCode = "WOA";
                                objAttendanceLogs.Present = 0;
                                objAttendanceLogs.DetailedStatus = "Absent Due to P1 P2 Status";
                                objAttendanceLogs.DetailedStatusCode = "WOA";
                            }
                            else
                            {
                                objAttendanceLogs.Status = "Absent";
                                objAttendanceLogs.StatusCode = "A";
                                objAttendanceLogs.Present = 0;
                                objAttendanceLogs.Absent = 1;
                                objAttendanceLogs.DetailedStatus = "Absent Due to P1 P2 Status";
                                objAttendanceLogs.DetailedStatusCode = "A";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Marks the day as a holiday (ShiftId 4) and clears the session statuses. A match in the
        /// employee's shift assignments is checked first; only a match in the holiday list reads
        /// IsRestrictCompOffGrant. When neither matches, nothing is changed, including any Holiday
        /// value already set.
        /// </summary>
        public void IsHoliday(ProcessAttLogs objAttendanceLogs)
        {
            DataRow drT = null;
            DataRow drR = null;

            if (Employee_HolidayDetails != null)
            {
                // FirstOrDefault takes the first matching row, so one matching holiday row is
                // enough.
                drT = Employee_HolidayDetails.Select("HolidayDate='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "'").FirstOrDefault();
            }

            if (Employee_EmployeeShift != null)
            {
                // A ShiftId 4 assignment whose ShiftDate..ToDate range includes the date counts as
                // a holiday, inclusive at both ends.
                drR = Employee_EmployeeShift.Select("ShiftDate<='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "' and ToDate>='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "'" + "  and ShiftId=4").FirstOrDefault();
            }

            if (drR != null)
            {
                objAttendanceLogs.Holiday = 1;
                objAttendanceLogs.ShiftId = 4;
                objAttendanceLogs.P1Status = "";
                objAttendanceLogs.P2Status = "";
                objAttendanceLogs.P3Status = "";
            }
            else if (drT != null)
            {
                objAttendanceLogs.Holiday = 1;
                objAttendanceLogs.ShiftId = 4;
                objAttendanceLogs.P1Status = "";
                objAttendanceLogs.P2Status = "";
                objAttendanceLogs.P3Status = "";
                // A DBNull in IsRestrictCompOffGrant is read as false. This shared field is
                // written only on this branch, so it keeps its previous value on other days.
                App_Holiday_IsRestrictCompOffGrant = drT["IsRestrictCompOffGrant"] != DBNull.Value && Convert.ToBoolean(drT["IsRestrictCompOffGrant"]);
            }
        }

        /// <summary>
        /// Runs only when Holiday is 0. Checks, in order, the category's first weekly off day, the
        /// second weekly off day with its week-of-month list, the employee's shift assignment, the
        /// department shift and then the shift rotation. The first match sets WeeklyOff 1 and
        /// ShiftId 1 and clears the session statuses.
        /// </summary>
        public void IsWeeklyOff(ProcessAttLogs objAttendanceLogs)
        {
            if (objAttendanceLogs.Holiday == 0)
            {
                if (App_Category_IsWeeklyOff1)
                {
                    // DayOfWeek.ToString() gives the English enum name such as "Sunday", so
                    // App_Category_WeeklyOff1Day must hold that exact text.
                    if (Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).DayOfWeek.ToString() == App_Category_WeeklyOff1Day)
                    {
                        objAttendanceLogs.WeeklyOff = 1;
                        objAttendanceLogs.ShiftId = 1;
                        objAttendanceLogs.P1Status = "";
                        objAttendanceLogs.P2Status = "";
                        objAttendanceLogs.P3Status = "";
                        return;
                    }
                }

                if (App_Category_IsWeeklyOff2)
                {
                    // The second weekly off also needs the date's week-of-month number in
                    // App_Category_WeeklyOff2days. A date on the 16th gives "3", which is always
                    // the third occurrence of that weekday in the month.
                    if (Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).DayOfWeek.ToString() == App_Category_WeeklyOff2Day && App_Category_WeeklyOff2days.Contains(GetDateForWeekDay(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate))))
                    {
                        objAttendanceLogs.WeeklyOff = 1;
                        objAttendanceLogs.ShiftId = 1;
                        objAttendanceLogs.P1Status = "";
                        objAttendanceLogs.P2Status = "";
                        objAttendanceLogs.P3Status = "";
                        return;
                    }
                }

                // drO matches an assignment range that covers the date. drP matches only a
                // department row for that exact date.
                DataRow drO = this.Employee_EmployeeShift.Select("ShiftDate<='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "' and ToDate>='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "'" + "  and ShiftId=1").FirstOrDefault();
                DataRow drP = this.Employee_DepartmentShiftDetails.Select("ShiftDate='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "'" + "  and ShiftId=1").FirstOrDefault();

                if (drO != null)
                {
                    objAttendanceLogs.WeeklyOff = 1;
                    objAttendanceLogs.ShiftId = 1;
                    objAttendanceLogs.P1Status = "";
                    objAttendanceLogs.P2Status = "";
                    objAttendanceLogs.P3Status = "";
                }
                else if (drP != null)
                {
                    objAttendanceLogs.WeeklyOff = 1;
                    objAttendanceLogs.ShiftId = 1;
                    objAttendanceLogs.P1Status = "";
                    objAttendanceLogs.P2Status = "";
                    objAttendanceLogs.P3Status = "";
                }
                else
                {
                    // The rotation schedule is consulted only when both lookups miss and the
                    // employee has a rotation id above 0.
                    if (App_Employee_ShiftRotationMasterId > 0)
                    {
                        DataRow drN = this.Master_ShiftRotationMasterShiftDetails.Select("ShiftDate='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "'" + "  and ShiftId=1 and ShiftRotationMasterId=" + App_Employee_ShiftRotationMasterId).FirstOrDefault();

                        if (drN != null)
                        {
                            objAttendanceLogs.WeeklyOff = 1;
                            objAttendanceLogs.ShiftId = 1;
                            objAttendanceLogs.P1Status = "";
                            objAttendanceLogs.P2Status = "";
                            objAttendanceLogs.P3Status = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the week-of-month by 7-day blocks of the day number: 1–7 gives "1", 8–14 "2",
        /// 15–21 "3", 22–28 "4", and 29–31 "5". For example, the 23rd gives "4".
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

        /// <summary>
        /// Fills the leave fields for the day from the employee's leave rows. When no row matches,
        /// only the second-leave fields are reset and IsOnLeave keeps its prior value.
        /// </summary>
        public void IsOnLeave(ProcessAttLogs objAttendanceLogs)
        {
            objAttendanceLogs.LeaveTypeId2 = 0;
            objAttendanceLogs.LeaveStatus2 = "0";
            // With this setting on, a day already marked holiday or weekly off gets no leave, so
            // IsHoliday and IsWeeklyOff have to run first for it to have any effect.
            if (App_MasterSettings_IsValidateWoHoExists)
            {
                if (objAttendanceLogs.Holiday == 1 || objAttendanceLogs.WeeklyOff == 1)
                {
                    return;
                }
            }
            

            // Leaves whose range includes the date count, except rows whose remarks contain "Auto
            // Deduct Leave".
            DataRow[] drL = Employee_EmployeeLeaveDetails.Select("LeaveDate<='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "' and ToDate>='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate) + "' and Remarks Not LIKE '%Auto Deduct Leave%'");

            if (drL.Length != 0)
            {
                // Exactly two rows are taken as two part-day leaves. This branch does not set
                // LeaveType, ApplicableSession or remarks, and it marks comp-off if either leave
                // has type id 2.
                if (drL.Length == 2)
                {
                    objAttendanceLogs.IsOnLeave = 1;
                    objAttendanceLogs.LeaveTypeId = Convert.ToInt32(drL[0]["LeaveTypeId"]);
                    objAttendanceLogs.LeaveDuration = 1;
                    objAttendanceLogs.LeaveStatus = drL[0]["LeaveStatus"].ToString();

                    objAttendanceLogs.LeaveTypeId2 = Convert.ToInt32(drL[1]["LeaveTypeId"]);
                    objAttendanceLogs.LeaveStatus2 = drL[1]["LeaveStatus"].ToString();

                    if (objAttendanceLogs.LeaveTypeId == 2 || objAttendanceLogs.LeaveTypeId2 ==2)
                    {
                        objAttendanceLogs.IsOnCompOff = 1;
                    }

                    objAttendanceLogs.PunchInDeviceId = 1;
                    objAttendanceLogs.PunchOutDeviceId = 1;

                    objAttendanceLogs.P1Status = "";
                    objAttendanceLogs.P2Status = "";
                    objAttendanceLogs.P3Status = "";
                    objAttendanceLogs.Absent = 0;
                    objAttendanceLogs.Present = 0;

                    // A full-day leave drops the other one. When both are "1", the first check
                    // clears the second, so the first survives and LeaveStatus2 ends as "0".
                    if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 1)
                    {
                        objAttendanceLogs.LeaveStatus2 = "0";
                        objAttendanceLogs.LeaveTypeId2 = 0;
                    }

                    if (Convert.ToDouble(objAttendanceLogs.LeaveStatus2) == 1)
                    {
                        objAttendanceLogs.LeaveStatus = "0";
                        objAttendanceLogs.LeaveTypeId = 0;
                    }

                    // The short-leave check sees LeaveTypeId after the clearing above, so it can
                    // be 0 here.
                    if (App_MasterSettings_ShortLeaveTypeId == objAttendanceLogs.LeaveTypeId)
                    {
                        objAttendanceLogs.IsOnShortLeave = 1;
                    }
                   
                }
                else
                {
                    // One row, or three or more. Nothing is set unless the first row's leave type
                    // exists in Master_LeaveTypeDetails, and that first row supplies the code,
                    // session and remarks.
                    DataRow[] drT = this.Master_LeaveTypeDetails.Select("LeaveTypeId=" + Convert.ToInt32(drL[0]["LeaveTypeId"]));
                    if (drT.Length != 0)
                    {
                        objAttendanceLogs.IsOnLeave = 1;
                        objAttendanceLogs.LeaveTypeId = Convert.ToInt32(drL[0]["LeaveTypeId"]);
                        string LeaveTypeCode = Convert.ToString(drT[0]["LeaveTypeCode"]);
                        objAttendanceLogs.LeaveType = LeaveTypeCode;
                        objAttendanceLogs.LeaveDuration = Convert.ToInt32(drL[0]["LeaveDuration"].ToString());
                        objAttendanceLogs.LeaveStatus = drL[0]["LeaveStatus"].ToString();
                        objAttendanceLogs.ApplicableSession = drL[0]["ApplicableSession"].ToString();
                        objAttendanceLogs.LeaveRemarks = drL[0]["Remarks"].ToString();
                        objAttendanceLogs.Remarks = objAttendanceLogs.LeaveRemarks;
                        objAttendanceLogs.PunchInDeviceId = 1;
                        objAttendanceLogs.PunchOutDeviceId = 1;

                        objAttendanceLogs.P1Status = "";
                        objAttendanceLogs.P2Status = "";
                        objAttendanceLogs.P3Status = "";
                        // Reached only with three or more rows. LeaveStatus becomes the sum of all
                        // rows, capped at 1; for example, 0.5 + 0.5 + 0.5 gives "1". A loss-of-pay
                        // row sets LeaveTypeId, and when there are several, the last one wins. Its
                        // LeaveStatus assignment is replaced by the sum.
                        if (drL.Length > 1)
                        {
                            double tempLeaveStatus = 0;

                            foreach (DataRow row in drL)
                            {
                                string leaveTypeId = row["LeaveTypeId"].ToString();
                                LeaveTypeDAL objLeaveType = new LeaveTypeDAL();
                                if (objLeaveType.IsLossOfPayLeave(leaveTypeId))
                                {
                                    objAttendanceLogs.LeaveStatus = row["LeaveStatus"].ToString();
                                    objAttendanceLogs.LeaveTypeId = Convert.ToInt32(row["LeaveTypeId"]);
                                }

                                tempLeaveStatus = tempLeaveStatus + Convert.ToDouble(row["LeaveStatus"]);
                            }

                            if (tempLeaveStatus > 1)
                            {
                                tempLeaveStatus = 1;
                            }

                            objAttendanceLogs.LeaveStatus = tempLeaveStatus.ToString();
                        }

                        // An exact text comparison against the stored value. A summed status from
                        // the loop above is written as "0.5" or "1" and never matches.
                        if (objAttendanceLogs.LeaveStatus == ".50")
                        {
                            DataRow drH = this.Master_ShiftDetails.Select("ShiftId=" + App_Shift_ShiftId).FirstOrDefault();

                            if (drH != null)
                            {
                                // "00:00" means the shift has no half-day split, so the half-day
                                // window stays the full shift.
                                if (drH["HalfDayStartFrom"].ToString() == "00:00")
                                {
                                    App_Shift_BeginTimeHalfDayLeave = App_Shift_BeginTime;
                                    App_Shift_EndTimeHalfDayLeave = App_Shift_EndTime;
                                }
                                else
                                {
                                    // A Session1 leave moves the window start to HalfDayStartFrom,
                                    // and a Session2 leave moves the window end to it. With 13:30,
                                    // a Session1 leave gives 13:30 to shift end.
                                    if (objAttendanceLogs.ApplicableSession == "Session1")
                                    {
                                        App_Shift_BeginTimeHalfDayLeave = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drH["HalfDayStartFrom"].ToString());
                                        App_Shift_EndTimeHalfDayLeave = App_Shift_EndTime;
                                    }
                                    else if (objAttendanceLogs.ApplicableSession == "Session2")
                                    {
                                        App_Shift_BeginTimeHalfDayLeave = App_Shift_BeginTime;
                                        App_Shift_EndTimeHalfDayLeave = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drH["HalfDayStartFrom"].ToString());
                                    }
                                    else
                                    {
                                        App_Shift_BeginTimeHalfDayLeave = App_Shift_BeginTime;
                                        App_Shift_EndTimeHalfDayLeave = App_Shift_EndTime;
                                    }
                                }
                            }
                            else
                            {
                                App_Shift_BeginTimeHalfDayLeave = App_Shift_BeginTime;
                                App_Shift_EndTimeHalfDayLeave = App_Shift_EndTime;
                            }
                        }

                        // Leave type 1 is turned into a restricted holiday: it sets Holiday and
                        // ShiftId 4 and clears IsOnLeave. This check sees any LeaveTypeId chosen
                        // by the loss-of-pay loop.
                        if (objAttendanceLogs.LeaveTypeId == 1)
                        {
                            objAttendanceLogs.IsOnRestrictedHoliday = 1;
                            objAttendanceLogs.IsOnLeave = 0;
                            objAttendanceLogs.Holiday = 1;
                            objAttendanceLogs.ShiftId = 4;
                            objAttendanceLogs.P1Status = "";
                            objAttendanceLogs.P2Status = "";
                            objAttendanceLogs.P3Status = "";
                        }

                        // Leave type 2 is a comp-off. IsOnLeave is cleared so that SetP1P2P3Status
                        // takes its comp-off branches.
                        if (objAttendanceLogs.LeaveTypeId == 2)
                        {
                            objAttendanceLogs.IsOnCompOff = 1;
                            objAttendanceLogs.IsOnLeave = 0;
                            objAttendanceLogs.P1Status = "";
                            objAttendanceLogs.P2Status = "";
                            objAttendanceLogs.P3Status = "";
                        }

                        if (App_MasterSettings_ShortLeaveTypeId == objAttendanceLogs.LeaveTypeId)
                        {
                            objAttendanceLogs.IsOnShortLeave = 1;
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Flags a special off when any row's SpecialEntryDate..ToDate range includes
        /// ProcessAttDate. The first row supplies the duration, remarks and outdoor type, and a
        /// blank type defaults to "Official".
        /// </summary>
        public void IsOnSpecialOff(ProcessAttLogs objAttendanceLogs)
        {
            DataRow[] drS = this.Employee_EmployeeSpecialDetails.Select("EmployeeId=" + objAttendanceLogs.EmployeeId + " and '" + objAttendanceLogs.ProcessAttDate + "'>=SpecialEntryDate and '" + objAttendanceLogs.ProcessAttDate + "'<=ToDate");

            if (drS != null && drS.Length > 0)
            {
                objAttendanceLogs.IsonSpecialOff = 1;
                if (drS[0]["Duration"] != null && drS[0]["Duration"].ToString() !="")
                {                   
                        // Duration is parsed only when non-empty; otherwise SpecialOffDuration
                        // keeps its previous value.
                        objAttendanceLogs.SpecialOffDuration = Convert.ToInt32(drS[0]["Duration"].ToString());                                       
                }
                objAttendanceLogs.SpecialOffRemark = drS[0]["Remarks"].ToString();
                objAttendanceLogs.OutDoorType = drS[0]["OutDoorType"].ToString();
                objAttendanceLogs.Remarks = objAttendanceLogs.SpecialOffRemark;

                if (String.IsNullOrWhiteSpace(objAttendanceLogs.OutDoorType))
                {
                    objAttendanceLogs.OutDoorType = "Official";
                }

                // For every approved row, adds an in punch and an out punch to
                // Employee_DeviceLogsDetails, tagged "Special Off Device". The out-of-station test
                // uses the first row's type for every row, so an out-of-station first row adds no
                // punches at all.
                foreach (DataRow dr in drS)
                {
                    if (Convert.ToBoolean(dr["IsApproved"]) == true && objAttendanceLogs.OutDoorType != "Out of Station")
                    {
                        // Dots in the stored times become colons, and any doubled colon is
                        // collapsed: "09.30" becomes "09:30", and "09..30" also ends as "09:30".
                        string InTimeForSpecialShift = objAttendanceLogs.ProcessAttDate + " " + dr["BeginTime"].ToString().Replace(".", ":").Replace("::", ":");

                        string strOutTime = objAttendanceLogs.ProcessAttDate + " " + dr["EndTime"].ToString().Replace(".", ":").Replace("::", ":");

                        // The values are given by position, so their order and count must match
                        // the columns of Employee_DeviceLogsDetails.
                        Employee_DeviceLogsDetails.Rows.Add(0, "1900-01-01", App_Employee_EmployeeCodeInDevice, InTimeForSpecialShift, "in", "in", "in", string.Empty, string.Empty, "Special Off Device", 2, "", "", 0);
                        Employee_DeviceLogsDetails.Rows.Add(0, "1900-01-01", App_Employee_EmployeeCodeInDevice, strOutTime, "out", "out", "out", string.Empty, string.Empty, "Special Off Device", 2, "", "", 0);
                    }
                }
            }
        }
        #endregion
    }
}
