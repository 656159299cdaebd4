/*
 * Computes one employee's attendance for one date from raw device punch logs and hands the result
 * to a chain of helpers that finish and save it. It resets the shared App_Shift_* fields and
 * builds a ProcessAttLogs record that every later helper receives. It then narrows
 * Employee_DeviceLogsDetails through a series of DataView filters, held in the shared
 * objAttCalculationPunchDataView field and replaced at each step. The windows depend on overnight
 * shifts, the previous day's out time and the check-till-last-out setting. Surviving punches are
 * de-duplicated, clamped to shift bounds, given in/out directions and turned into punch strings
 * and a DateTime list before duration, flexi, comp-off, status and save run.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
       
        /// <summary>
        /// Works entirely through shared instance fields and one local record, so it is not
        /// reentrant: two calls at once on the same instance would overwrite each other's
        /// App_Shift_* values and punch view. EmployeeId must parse as an int, and AttendanceDate
        /// must parse when " 00:00" is appended. Filters also splice AttendanceDate into strings
        /// compared with LogDate, so it is expected in the same yyyy-MM-dd shape used elsewhere.
        /// </summary>
        public void CalculateAttendanceByEmployeeId(string EmployeeId, string AttendanceDate)
        {
            #region  Application Level Shift, Holiday, and Master Settings Initialisation
            // These are class fields rather than locals, so each one is reset here. Otherwise
            // values from the previous employee or date would leak into this calculation. Every
            // time field starts at midnight of AttendanceDate as a neutral placeholder.
            IsShiftCalculatedFromAutoShift = false;
             App_Shift_ShiftId = 3;
             App_Shift_BeginTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_EndTime = Convert.ToDateTime(AttendanceDate + " 00:00");
            App_Shift_Break1 = false;
            App_Shift_Break2 = false;
             App_Shift_Break1BeginTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_Break1EndTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_Break2BeginTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_Break2EndTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_FlexiShiftNextDayEndTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_PunchEndDuration = 0;
             App_Global_IsMarkedAsLOP = false;
             App_Global_IsMarkedAsLOPSinglePunch = false;
             App_Global_IsMarkedAsLOPLessWorkDuration = false;
             App_Shift_PunchBeginDuration = 0;
             App_Shift_ShiftDuration = 0;
             App_Shift_Break1Duration = 0;
             App_Shift_FlexiShiftBreakDuration = 0;
             App_Shift_Break2Duration = 0;
             App_Shift_IsPunchBeginDuration = false;
             App_Shift_IsPunchEndDuration = false;
             App_Shift_IsGraceTimeApplicable = false;
             App_Shift_GraceTime = 0;
             App_Shift_IsPartialDay = false;
             App_Shift_IsPartialDayApplicable = false;
             App_Shift_PartialDay = "";
             App_Shift_HalfDayDays = "";
             App_Shift_IsPartialDay2Applicable = false;
             App_Shift_PartialDay2 = "";
             App_Shift_HalfDay2Days = "";
             App_Shift_PartialDayBeginTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_PartialDayEndTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_IsEndOnNextDay = false;
             App_Shift_IsMarkHalfDayTime = false;
             App_Shift_IsMarkHalfEarlyBy = false;
             App_Shift_MarkHalfDayTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_MarkQuarterDayTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_MarkThreeQuarterDayTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_MarkHalfEarlyTime = Convert.ToDateTime(AttendanceDate + " 00:00");
             App_Shift_HalfDayStartFrom = Convert.ToDateTime(AttendanceDate + " 00:00");
            App_Shift_IsFoundFromAutoShift = false;
            App_Shift_HalfDayGraceTime = 0;
             App_Shift_ShiftScheduleType = "Static";
             App_Shift_ShiftCode = "";
             App_Shift_Break1PunchBeginBefore = 0;
             App_Shift_Break1PunchEndAfter = 0;
             App_Shift_MinBreak1Duration = 0;
            App_Shift_IsFlexiShiftEndNextDay = false;
            #endregion
            #region Locals

            // This record collects every computed value. It is passed by reference to each helper
            // below and finally to AddEditEmployeeAttendanceLogs, which persists whatever it holds
            // at that point.
            ClassObj.ProcessAttLogs objProcessAttLogs = new ProcessAttLogs();
            
            objProcessAttLogs.ProcessAttDate = AttendanceDate;
            objProcessAttLogs.EmployeeId = Convert.ToInt32(EmployeeId);
            objProcessAttLogs.ShiftId = App_Shift_ShiftId;
            objProcessAttLogs.LateByAdjustment = 0;
            objProcessAttLogs.EarlyByAdjustment = 0;
            objProcessAttLogs.LateComEarlygoingAdjustment = 0;
            // The year 1900 works as a "no time" marker. Later code tests for that year, or for
            // the "1900-01-01" text, to decide whether a real out time exists.
            objProcessAttLogs.InTimeDateTime = "1900-01-01 00:00:00";
            objProcessAttLogs.OutTimeDateTime = "1900-01-01 00:00:00";
            objProcessAttLogs.InTimeTemptature = "";
            objProcessAttLogs.OutTimeTemptature = "";
            // A category with a flexi shift id switches the schedule type. This skips the
            // Static-only window trimming further down and later runs CalculationforFlexiShift.
            if (App_Category_FlexiShiftId > 0)
            {
                App_Shift_ShiftScheduleType = "Flexible";
            }

            #endregion

            #region Check Special off
            IsOnSpecialOff(objProcessAttLogs);
            #endregion

            #region Filter Employee Punches for Employee
            // With a positive master punch-begin window, the first view spans from midnight of the
            // date to 23:59 of the following day. This lets overnight work be seen. Otherwise only
            // the calendar day itself is taken.
            if (App_MasterSettings_PunchBeginDuration > 0)
            {
                objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate >= '" +AttendanceDate + " 00:00' and LogDate <='" + (Convert.ToDateTime(AttendanceDate + " 23:59")).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss") + "'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
            }
            else
            {
                objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate >= '" + AttendanceDate + " 00:00' and LogDate <='" + AttendanceDate + " 23:59'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
            }
            // Deletion must be allowed on this view. The minimum-gap loop and the neglect-last-in
            // step remove rows through the view itself.
            objAttCalculationPunchDataView.AllowDelete = true;
            #endregion

            #region Check Holiday
            IsHoliday(objProcessAttLogs);
            #endregion

            #region Check weekly off
            IsWeeklyOff(objProcessAttLogs);
            #endregion

            #region REMOVE ALL DEVICE FROM ANOTHER SHIFT DETAILS TABLE
            // Rows from DeviceId 1 and 3 are dropped. The view is rebuilt from a copied table, so
            // later edits do not touch Employee_DeviceLogsDetails.
            objAttCalculationPunchDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
            #endregion

            #region Get Employee Shift ID.
            // Filters below that read App_Shift_BeginTime, EndTime and the punch windows come
            // after this lookup. Moving them above it would make them use the midnight
            // placeholders set at the top.
            GetEmployeeShiftId(objProcessAttLogs);
            #endregion

            #region Is Employee On Leave and applied details.
            IsOnLeave(objProcessAttLogs);
            #endregion

            // A static schedule can never use the flexi next-day end, whatever the shift lookup
            // left in this flag.
            if (App_Shift_ShiftScheduleType == "Static")
            {
                App_Shift_IsFlexiShiftEndNextDay = false;
            }

            // Overnight, non-flexi shifts need the punch window rebuilt. Part of the previous
            // day's shift may already have consumed early-morning punches on this date.
            if (!App_Shift_IsFlexiShiftEndNextDay && App_Shift_IsEndOnNextDay)
            {

                // Looks up the previous day's saved attendance row for this employee. It decides
                // whether punches after that day's recorded out time belong to today.
                DataRow dr = Employee_AttendanceLogsDetails.Select("AttendanceDate='" + (Convert.ToDateTime(objProcessAttLogs.ProcessAttDate)).AddDays(-1).ToString("yyyy-MM-dd") + "' and EmployeeId=" + objProcessAttLogs.EmployeeId.ToString()).FirstOrDefault();

                // Applies only when the shift came from auto shift and the previous day's begin
                // time is later than its end time. Dots are replaced with colons so a time stored
                // like "21.00" parses.
                if (App_Shift_IsFoundFromAutoShift && dr != null && dr["BeginTime"] != System.DBNull.Value && dr["EndTime"] != System.DBNull.Value
                    && Convert.ToDateTime(dr["Begintime"].ToString().Replace(".", ":")) > Convert.ToDateTime(dr["Endtime"].ToString().Replace(".", ":")))
                {
                    if (dr["OutTime"] != System.DBNull.Value)
                    {
                        if (dr["OutTimeDateTime"] != System.DBNull.Value)
                        {
                            // A real previous out time moves the window start to just after that
                            // out time plus the minimum punch gap. The window then runs to 23:59
                            // of the next day. For example, an out at 06:10 with a 5-minute gap
                            // keeps punches after 06:15.
                            if (Convert.ToDateTime(dr["OutTimeDateTime"]).Year != 1900)
                            {
                                objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate > '" + Convert.ToDateTime(dr["OutTimeDateTime"]).AddMinutes(App_MasterSettings_MinDiffBetweenTwoPunch).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + Convert.ToDateTime(objProcessAttLogs.ProcessAttDate).AddDays(1).ToString("yyyy-MM-dd") + " 23:59'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                            }
                            else
                            {
                                // Without a usable previous out time, the window falls back to the
                                // shift's own span. That is BeginTime minus the begin window up to
                                // EndTime plus the end window.
                                objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate > '" + App_Shift_BeginTime.AddMinutes(-App_Shift_PunchBeginDuration).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration).ToString() + "'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                            }
                        }
                        else
                        {
                            objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate > '" + App_Shift_BeginTime.AddMinutes(-App_Shift_PunchBeginDuration).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration).ToString() + "'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                        }
                    }
                    else
                    {
                        objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate > '" + App_Shift_BeginTime.AddMinutes(-App_Shift_PunchBeginDuration).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration).ToString() + "'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);

                    }
                }
                else
                {
                    // Default overnight window: from midnight of the date to shift end plus the
                    // end window. This is narrowed below if the previous day has a real out time.
                    objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate >= '" + AttendanceDate + " 00:00' and LogDate <='" + App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration).ToString("yyyy-MM-dd HH:mm:ss") + "' and DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows);

                    DataRow dr1 = Employee_AttendanceLogsDetails.Select("AttendanceDate='" + (Convert.ToDateTime(objProcessAttLogs.ProcessAttDate)).AddDays(-1).ToString("yyyy-MM-dd") + "' and EmployeeId=" + objProcessAttLogs.EmployeeId.ToString()).FirstOrDefault();

                    if (dr1 != null && dr1["BeginTime"] != System.DBNull.Value && dr1["EndTime"] != System.DBNull.Value)
                    {

                        string strOutTime;
                        if (dr1["OutTimeDateTime"] != System.DBNull.Value)
                        {
                            strOutTime = Convert.ToDateTime(dr1["OutTimeDateTime"]).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        else
                        {
                            strOutTime = "1900-01-01 00:00:00";
                        }

                        // The window moves to after the previous out time only when the default
                        // window found punches and the out time is not the 1900 marker.
                        if (objAttCalculationPunchDataView.Count > 0 && !strOutTime.Contains("1900-01-01"))
                        {
                            objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate > '" + Convert.ToDateTime(strOutTime).AddMinutes(App_MasterSettings_MinDiffBetweenTwoPunch).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + Convert.ToDateTime(objProcessAttLogs.ProcessAttDate).AddDays(1).ToString("yyyy-MM-dd") + " 23:59'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                        }
                    }

                }
                
                // The windows above read the raw log table again, so excluded devices are filtered
                // out a second time here.
                objAttCalculationPunchDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows);

            }

            // Check-till-last-out replaces any earlier window with one anchored on the shift
            // times. Each branch then drops punches that the previous day already used as its out.
            if (App_Category_IsCheckTillLastOut)
            {
                if (App_Category_IsMoreThan24Hours)
                {
                    // For shifts longer than 24 hours, the upper bound extends two extra days past
                    // shift end plus the end window. This lets a long stretch of work be captured.
                    objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate >= '" + App_Shift_BeginTime.AddMinutes(-App_Shift_PunchBeginDuration).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration).AddDays(2).ToString("yyyy-MM-dd HH:mm:ss") + "' and DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows);

                    DateTime dtPreviousDayOutDateTime = GetPreviousDayOutDateTime(EmployeeId, AttendanceDate);
                    // A previous-day out returned with year 1900 counts as none. In that case
                    // nothing is cut from the start of the window.
                    if (objAttCalculationPunchDataView.Count > 0 && !dtPreviousDayOutDateTime.ToString("yyyy-MM-dd").Contains("1900-01-01"))
                    {
                        // Keeps only punches strictly after the previous day's out time. A punch
                        // exactly at that time is treated as already used.
                        objAttCalculationPunchDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate > '" + dtPreviousDayOutDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                    }
                }
                else
                {
                    objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate >= '" + App_Shift_BeginTime.AddMinutes(-App_Shift_PunchBeginDuration).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration).ToString("yyyy-MM-dd HH:mm:ss") + "' and DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                    DataRow dr = Employee_AttendanceLogsDetails.Select("AttendanceDate='" + (Convert.ToDateTime(objProcessAttLogs.ProcessAttDate)).AddDays(-1).ToString("yyyy-MM-dd") + "' and EmployeeId=" + objProcessAttLogs.EmployeeId.ToString()).FirstOrDefault();


                    // This branch uses the saved previous-day row instead of
                    // GetPreviousDayOutDateTime. It only applies when that row has both begin and
                    // end times.
                    if (dr != null && dr["BeginTime"] != System.DBNull.Value && dr["EndTime"] != System.DBNull.Value)
                    {
                        string strOutTime;
                        if (dr["OutTimeDateTime"] != System.DBNull.Value)
                        {
                            strOutTime = Convert.ToDateTime(dr["OutTimeDateTime"]).ToString("yyyy-MM-dd HH:mm:ss");

                        }
                        else
                        {
                            strOutTime = "1900-01-01 00:00:00";
                        }


                        if (objAttCalculationPunchDataView.Count > 0 && !strOutTime.Contains("1900-01-01"))
                        {

                            objAttCalculationPunchDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate > '" + strOutTime + "'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                        }
                    }


                }
            }
            isAttPartialDay(objProcessAttLogs);
            #region Flexi Shift..
            // The flexi table starts empty here. If no punches survive the filters, it is filled
            // only later, from the raw logs, when the category has a flexi shift id.
            objAttCalculationPunchForFlexishift = new DataTable();
            // Everything from here through the missed-punch zeroing runs only when the filtered
            // view has rows. This includes de-duplication, clamping, directions, punch strings,
            // in/out and work duration. The flexi, comp-off, status and save calls below run in
            // every case.
            if (objAttCalculationPunchDataView.Count > 0)
            {
                // Copies the current filtered punches for the flexi calculation before the
                // de-duplication and clamping below change the view.
                objAttCalculationPunchForFlexishift = new DataView(objAttCalculationPunchDataView.ToTable()).ToTable();
                if (App_Shift_IsFlexiShiftEndNextDay)
                {
                    // A flexi shift ending next day reads the raw logs from midnight up to one day
                    // past the flexi next-day end time. This ignores the windows built above.
                    objAttCalculationPunchForFlexishift = new DataView(Employee_DeviceLogsDetails, "LogDate >= '" + AttendanceDate + " 00:00' and LogDate <='" + (App_Shift_FlexiShiftNextDayEndTime.AddDays(1)).ToString("yyyy-MM-dd HH:mm:ss") + "' and DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows).ToTable();
                    objAttCalculationPunchForFlexishift = new DataView(objAttCalculationPunchForFlexishift, "DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows).ToTable();

                }
                #region Validate Minimum Time
                // Removes punches too close to the one before them. After a delete, i is stepped
                // back so the next punch is compared with the same survivor. With a 5-minute gap,
                // punches at 09:00, 09:02 and 09:10 become 09:00 and 09:10. The 09:10 punch is
                // measured against 09:00, not the deleted 09:02.
                for (int i = 1; i < objAttCalculationPunchDataView.Count; i++)
                {
                    double dblDiffinutes2 = CommonFunction.DateDiff(DateInterval.Minute, (objAttCalculationPunchDataView[i - 1]["LogDate"].ToString()), (objAttCalculationPunchDataView[i]["LogDate"].ToString()));
                    // The gap is checked with "greater than or equal", so a punch exactly the
                    // minimum gap away is also removed. DeviceId 5 rows are never removed by this
                    // loop.
                    if (App_MasterSettings_MinDiffBetweenTwoPunch >= dblDiffinutes2 && Convert.ToInt16(objAttCalculationPunchDataView[i]["DeviceId"]) != 5)
                    {
                        objAttCalculationPunchDataView.Delete(i);
                        i--;
                    }
                } 
                #endregion
                #region  Check Till Last Out
                // dt2 becomes the cut-off for the last punch that counts as the day's out. It
                // stays at the 1900 marker until one of the rules below sets it.
                DateTime dt2 = Convert.ToDateTime("1900-01-01");
                bool blnDuplicateOut = false;
                int i1 = 0;
                if (App_Category_IsCheckTillLastOut && objAttCalculationPunchDataView.Count > 0)
                {
                    #region Validate Earlier
                    // An explicit "out" from DeviceId 5 takes priority. Select keeps table order,
                    // so the earliest such row in the sorted copy is used.
                    DataRow dr = objAttCalculationPunchDataView.ToTable().Select("DeviceId=5 and AttDirection='out'").FirstOrDefault();
                    if (dr != null)
                    {
                        dt2 = Convert.ToDateTime(dr["LogDate"]);
                        blnDuplicateOut = true;
                    }
                    else
                    {
                        // Otherwise the first row marked "out" is used. A second row with a blank
                        // direction is also treated as the out. For blank punches at 09:00 and
                        // 13:00 and an "out" at 18:00, dt2 becomes 13:00.
                        foreach (DataRowView drv in objAttCalculationPunchDataView)
                        {
                            int deviceId = Convert.ToInt16(drv["DeviceId"]);
                            string attDirection = drv["AttDirection"].ToString();
                            if (i1 == 1 && attDirection == "")
                            {
                                attDirection = "out";
                            }
                            if (attDirection == "out")
                            {
                                dt2 = Convert.ToDateTime(drv["LogDate"]);
                                blnDuplicateOut = true;
                                break;
                            }
                            i1++;
                        }
                    }
                    #endregion
                    // With no out found by either rule, the last punch in the view becomes the
                    // cut-off. Then nothing is trimmed.
                    if (!blnDuplicateOut)
                    {
                        dt2 = Convert.ToDateTime(objAttCalculationPunchDataView[objAttCalculationPunchDataView.Count - 1]["LogDate"]);
                    }
                    #region On 10-May-2016
                    // Drops every punch after the chosen out. Later punches are left for another
                    // day's calculation.
                    objAttCalculationPunchDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate<='" + (dt2).ToString("yyyy-MM-dd HH:mm:ss") + "'", "LogDate asc", System.Data.DataViewRowState.CurrentRows); 
                    #endregion
                }
                #endregion
                #region Check Flexi to check till EndTime
                // For overnight non-flexi shifts, the view is cut to midnight of the date up to
                // dt2. Without check-till-last-out, dt2 is shift end plus the end window.
                if (!App_Shift_IsFlexiShiftEndNextDay && App_Shift_IsEndOnNextDay)
                {
                    if (!App_Category_IsCheckTillLastOut)
                    {
                        dt2 = App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration);
                    }
                    objAttCalculationPunchDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate >= '" + AttendanceDate + " 00:00' and LogDate <='" + dt2.ToString("yyyy-MM-dd HH:mm:ss") + "'", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                }

                #endregion
                // Static schedules are also trimmed around the shift's begin and end. Flexible
                // schedules skip this and keep the wider windows built above.
                if (App_Shift_ShiftScheduleType == "Static")
                {
                    if (App_Shift_IsPunchBeginDuration)
                    {
                        // Keeps punches no more than PunchBeginDuration minutes before BeginTime.
                        // Later punches give a negative difference and are kept. With BeginTime
                        // 09:00 and a 60-minute window, 07:30 is dropped, while 08:15 and 10:00
                        // are kept.
                        var dr = objAttCalculationPunchDataView.ToTable().AsEnumerable().Where(objDataRow => CommonFunction.DateDiff(DateInterval.Minute, objDataRow["LogDate"].ToString(), App_Shift_BeginTime.ToString()) <= App_Shift_PunchBeginDuration);
                        if (dr.Count() > 0)
                        {
                            objAttCalculationPunchDataView = dr.CopyToDataTable().DefaultView;
                        }
                        else
                        {
                            objAttCalculationPunchDataView = new DataView();
                        }
                    }
                    else if (App_MasterSettings_PunchBeginDuration >= 0)
                    {
                        // Used when the shift has no begin window of its own. The master setting
                        // applies, and a value of 0 drops every punch before BeginTime.
                        var dr = objAttCalculationPunchDataView.ToTable().AsEnumerable().Where(objDataRow => CommonFunction.DateDiff(DateInterval.Minute, objDataRow["LogDate"].ToString(), App_Shift_BeginTime.ToString()) <= App_MasterSettings_PunchBeginDuration);
                        if (dr.Count() > 0)
                        {
                            objAttCalculationPunchDataView = dr.CopyToDataTable().DefaultView;
                        }
                        else
                        {
                            objAttCalculationPunchDataView = new DataView();
                        }
                    }
                    // Without a shift end window, one is derived from the gap to the next day's
                    // shift start, minus the begin window. Shift end 18:00 and next start 09:00
                    // give 900 minutes. A 60-minute begin window leaves 840, so punches up to
                    // 08:00 the next day stay.
                    if (!App_Shift_IsPunchEndDuration)
                    {
                        string strDateTime1 = App_Shift_EndTime.ToString("yyyy-MM-dd HH:mm");
                        // By default the next start is assumed to be this shift's BeginTime one
                        // day later. A next-day assignment found below replaces it.
                        string strDateTime2 = App_Shift_BeginTime.AddDays(1).ToString("yyyy-MM-dd HH:mm");
                        #region Get Next Day Shift
                        // Looks for a shift assignment covering the following date with a ShiftId
                        // above 4. Its master BeginTime on that date becomes the next start.
                        DataRow drNextDayShift = Employee_EmployeeShift.Select("ShiftDate<='" + Convert.ToDateTime(objProcessAttLogs.ProcessAttDate).AddDays(1).ToString() + "' and ToDate>='" + Convert.ToDateTime(objProcessAttLogs.ProcessAttDate).AddDays(1).ToString() + "'  and ShiftId>4").FirstOrDefault();
                        if (drNextDayShift != null)
                        {
                            DataRow drShiftNextDayDetail = Master_ShiftDetails.Select("ShiftId=" + drNextDayShift["ShiftId"].ToString()).FirstOrDefault();
                            if (drShiftNextDayDetail != null)
                            {
                                strDateTime2 = Convert.ToDateTime(objProcessAttLogs.ProcessAttDate).AddDays(1).ToString("yyyy-MM-dd") + " " + drShiftNextDayDetail["BeginTime"].ToString();
                            }
                        }
                        #endregion
                        double minutesInDateRange = CommonFunction.DateDiff(DateInterval.Minute, strDateTime1, strDateTime2);
                        int intPunchEndDuration1 = 0;
                        if (App_Shift_PunchBeginDuration != 0)
                        {
                            intPunchEndDuration1 = App_Shift_PunchBeginDuration;
                        }
                        else
                        {
                            intPunchEndDuration1 = App_MasterSettings_PunchBeginDuration;
                        }
                        // This overwrites the shared App_Shift_PunchEndDuration field. Later code
                        // that reads it, including the end filter just below, sees the derived
                        // value.
                        App_Shift_PunchEndDuration = Convert.ToInt32(minutesInDateRange) - intPunchEndDuration1;
                    }
                    // Skipped for shifts longer than 24 hours, which keep their two-day window.
                    // Otherwise punches more than PunchEndDuration minutes after EndTime are
                    // dropped.
                    if (objAttCalculationPunchDataView.Count > 0 && !App_Category_IsMoreThan24Hours)
                    {
                        var dr = objAttCalculationPunchDataView.ToTable().AsEnumerable().Where(objDataRow => CommonFunction.DateDiff(DateInterval.Minute, App_Shift_EndTime.ToString(), objDataRow["LogDate"].ToString()) <= App_Shift_PunchEndDuration);

                        if (dr.Count() > 0)
                        {
                            objAttCalculationPunchDataView = dr.CopyToDataTable().DefaultView;
                        }
                        else
                        {
                            objAttCalculationPunchDataView = new DataView();
                        }

                    }

                }

                #region Consider All Early Coming As In Time
                // When the category does not count early arrivals, all punches before BeginTime
                // are removed. If any existed, one synthetic "in" at exactly BeginTime replaces
                // them. It carries the device id and short name of the last early punch. Punches
                // 08:40, 08:55 and 18:10 with BeginTime 09:00 become 09:00(in) and 18:10.
                if (!App_Category_IsConsiderEarlyComingPunch && objAttCalculationPunchDataView.Count > 0)
                {
                    bool blnIsEarlyComingPunchExists = false;
                    int intAlteDeviceId = 0;
                    string strDeviceSName = "";

                    var drEarlyComing = objAttCalculationPunchDataView.ToTable().AsEnumerable().Where(objDataRow => Convert.ToDateTime(objDataRow["LogDate"]) < App_Shift_BeginTime);
                    if (drEarlyComing.Count() > 0)
                    {
                        blnIsEarlyComingPunchExists = true;
                        intAlteDeviceId = Convert.ToInt32(drEarlyComing.Last()["DeviceId"]);
                        strDeviceSName = Convert.ToString(drEarlyComing.Last()["DeviceSName"]);
                    }

                    var drOnTimePunch = objAttCalculationPunchDataView.ToTable().AsEnumerable().Where(objDataRow => Convert.ToDateTime(objDataRow["LogDate"]) >= App_Shift_BeginTime);

                    if (drOnTimePunch.Count() > 0)
                    {
                        objAttCalculationPunchDataView = drOnTimePunch.CopyToDataTable().DefaultView;
                    }
                    else
                    {
                        objAttCalculationPunchDataView = new DataView();
                    }
                    if (blnIsEarlyComingPunchExists)
                    {
                        if (objAttCalculationPunchDataView.Count == 0)
                        {
                            // With no on-time punches left, a new table is built to hold only the
                            // synthetic punch. It receives thirteen values for fourteen columns,
                            // so Temperature is left without a value.
                            DataTable dt11 = new DataTable();
                            dt11.Columns.Add("DeviceLogId", typeof(Int16));
                            dt11.Columns.Add("DownloadDate", typeof(DateTime));
                            dt11.Columns.Add("UserId", typeof(string));
                            dt11.Columns.Add("LogDate", typeof(DateTime));
                            dt11.Columns.Add("Direction", typeof(string));
                            dt11.Columns.Add("AlternateAttDirection", typeof(string));
                            dt11.Columns.Add("AttDirection", typeof(string));
                            dt11.Columns.Add("StatusCode", typeof(string));
                            dt11.Columns.Add("WorkCode", typeof(string));
                            dt11.Columns.Add("DeviceSName", typeof(string));
                            dt11.Columns.Add("DeviceId", typeof(Int16));
                            dt11.Columns.Add("SerialNumber", typeof(string));
                            dt11.Columns.Add("AttenndanceMarkingType", typeof(string));
                            dt11.Columns.Add("Temperature", typeof(string));

                            dt11.Rows.Add(1, DateTime.Now, objEmployeeDataRow["EmployeeCodeInDevice"].ToString(), App_Shift_BeginTime, "in", "in", "in", "0", "0", strDeviceSName, intAlteDeviceId, "", "");
                            objAttCalculationPunchDataView = new DataView(dt11);
                            dt11.Dispose();
                        }
                        else
                        {
                            // Values are written by position. This requires the copied punch table
                            // to have its columns in the same order as the dt11 layout above.
                            DataRowView drNew = objAttCalculationPunchDataView.AddNew();
                            drNew[0] = 1;
                            drNew[1] = DateTime.Now;
                            drNew[2] = objEmployeeDataRow["EmployeeCodeInDevice"].ToString();
                            drNew[3] = App_Shift_BeginTime;
                            drNew[4] = "in";
                            drNew[5] = "in";
                            drNew[6] = "in";
                            drNew[7] = "0";
                            drNew[8] = "0";
                            drNew[9] = strDeviceSName;
                            drNew[10] = intAlteDeviceId;
                            drNew[11] = "";
                            drNew[12] = "";
                            drNew.EndEdit();
                            // The punch list is set to just BeginTime here. It is rebuilt from the
                            // whole view further down, since the view is not empty at that point.
                            objProcessAttLogs.AttCalculationPunch = new List<DateTime>();
                            objProcessAttLogs.AttCalculationPunch.Add(App_Shift_BeginTime);
                        }
                    }
                }
                #endregion
                #region Consider All Late Going As Last Out Time
                 // Mirrors the early-arrival rule for the end of the shift. Punches after EndTime
                 // are removed, and if any existed, one synthetic "out" at exactly EndTime is
                 // added with the last late punch's device details.
                 if (!App_Category_IsConsiderLateGoingPunch && objAttCalculationPunchDataView.Count > 0)
                 {
                     bool blnIsLateGoingPunchExists = false;
                     int intAlteDeviceId = 0;
                     string strDeviceSName = "";
                     var drLateGoing = objAttCalculationPunchDataView.ToTable().AsEnumerable().Where(objDataRow => Convert.ToDateTime(objDataRow["LogDate"]) > App_Shift_EndTime);
                     if (drLateGoing.Count() > 0)
                     {
                         blnIsLateGoingPunchExists = true;
                         intAlteDeviceId = Convert.ToInt32(drLateGoing.Last()["DeviceId"]);
                         strDeviceSName = Convert.ToString(drLateGoing.Last()["DeviceSName"]);
                     }
                     var drOnTimePunch = objAttCalculationPunchDataView.ToTable().AsEnumerable().Where(objDataRow => Convert.ToDateTime(objDataRow["LogDate"]) <= App_Shift_EndTime);
                     if (drOnTimePunch.Count() > 0)
                     {
                         objAttCalculationPunchDataView = new DataView();
                         objAttCalculationPunchDataView = drOnTimePunch.CopyToDataTable().DefaultView;
                     }
                     else
                     {
                         objAttCalculationPunchDataView = new DataView();
                     }
                     if (blnIsLateGoingPunchExists)
                     {
                         if (objAttCalculationPunchDataView.Count == 0)
                         {
                             DataTable dt11 = new DataTable();
                             dt11.Columns.Add("DeviceLogId", typeof(Int16));
                             dt11.Columns.Add("DownloadDate", typeof(DateTime));
                             dt11.Columns.Add("UserId", typeof(string));
                             dt11.Columns.Add("LogDate", typeof(DateTime));
                             dt11.Columns.Add("Direction", typeof(string));
                             dt11.Columns.Add("AlternateAttDirection", typeof(string));
                             dt11.Columns.Add("AttDirection", typeof(string));
                             dt11.Columns.Add("StatusCode", typeof(string));
                             dt11.Columns.Add("WorkCode", typeof(string));
                             dt11.Columns.Add("DeviceSName", typeof(string));
                             dt11.Columns.Add("DeviceId", typeof(Int16));
                             dt11.Columns.Add("SerialNumber", typeof(string));
                             dt11.Columns.Add("AttenndanceMarkingType", typeof(string));
                             dt11.Columns.Add("Temperature", typeof(string));

                             dt11.Rows.Add(1, DateTime.Now, objEmployeeDataRow["EmployeeCodeInDevice"].ToString(), App_Shift_EndTime, "out", "out", "out", "0", "0", strDeviceSName, intAlteDeviceId, "", "");
                             objAttCalculationPunchDataView = new DataView(dt11);
                             dt11.Dispose();
                         }
                         else
                         {
                             DataRowView drNew = objAttCalculationPunchDataView.AddNew();
                             drNew.BeginEdit();
                             drNew[0] = 1;
                             drNew[1] = DateTime.Now;
                             drNew[2] = objEmployeeDataRow["EmployeeCodeInDevice"].ToString();
                             drNew[3] = App_Shift_EndTime;
                             drNew[4] = "out";
                             drNew[5] = "out";
                             drNew[6] = "out";
                             drNew[7] = "0";
                             drNew[8] = "0";
                             drNew[9] = strDeviceSName;
                             drNew[10] = intAlteDeviceId;
                             drNew[11] = "";
                             drNew[12] = "";
                             drNew.EndEdit();
                             objProcessAttLogs.AttCalculationPunch = new List<DateTime>();
                             objProcessAttLogs.AttCalculationPunch.Add(App_Shift_EndTime);
                         }
                     }
                 }
                #endregion
                // Sorting puts the synthetic in or out row into time order with the real punches.
                // The direction pairing and the first/last selection below rely on that order.
                if (objAttCalculationPunchDataView.Count > 0)
                {
                    objAttCalculationPunchDataView.Sort = "LogDate";
                }
            #endregion
            if (objAttCalculationPunchDataView.Count > 0)
            {
                // The sorted view is copied to a table so blank directions can be filled in place.
                // Only rows whose DeviceId is in DeviceIds are considered.
                Local_DeviceLogsDetails = objAttCalculationPunchDataView.ToTable();
                DataRow[] drs = Local_DeviceLogsDetails.Select("DeviceId in(" + DeviceIds + ")", "LogDate asc", System.Data.DataViewRowState.CurrentRows);
                for (int i = 0; i < drs.Length; i++)
                {
                    DataRow datarow = drs[i];
                    // Blank directions alternate by position among the selected rows. Rows that
                    // already have a direction keep it but still count for parity. Three blank
                    // punches become in, out, in.
                    if (string.IsNullOrWhiteSpace(datarow["AttDirection"].ToString()))
                    {
                        datarow.BeginEdit();
                        if (i % 2 == 0)
                        {
                            datarow["AttDirection"] = "in";
                        }
                        else
                        {
                            datarow["AttDirection"] = "out";
                        }
                        datarow.EndEdit();
                    }
                }
                objAttCalculationPunchDataView = Local_DeviceLogsDetails.DefaultView;
            }

            // A final "in" means the employee never punched out. The record is flagged even if the
            // neglect rule below deletes that punch.
            if (objAttCalculationPunchDataView.Count > 0)
            {
                int iLastIndexofPunch = objAttCalculationPunchDataView.Count - 1;
                if (Convert.ToString(objAttCalculationPunchDataView[iLastIndexofPunch]["AttDirection"]).Equals("in"))
                {
                    objProcessAttLogs.MissedOutPunch = 1;

                }

            }

            // The category can discard a trailing "in". Then it does not reach the punch strings,
            // the punch list or the in/out calculation.
            if (App_Category_IsNeglectLastInPunch && objAttCalculationPunchDataView.Count > 0)
            {
                int iLastIndexofPunch = objAttCalculationPunchDataView.Count - 1;
                if (Convert.ToString(objAttCalculationPunchDataView[iLastIndexofPunch]["AttDirection"]).Equals("in"))
                {
                    objAttCalculationPunchDataView.Delete(iLastIndexofPunch);
                }

            }


            StringBuilder strPunchRecords = new StringBuilder();
            StringBuilder strPunchDirections = new StringBuilder();
            StringBuilder strPunchDevicesName = new StringBuilder();
            StringBuilder strPunchRecord = new StringBuilder();
            // Each punch adds a comma-terminated entry to four parallel strings. AppendLine
            // followed by removing newlines gives text such as "09:00:00(in),18:05:00(out),".
            foreach (DataRowView objDataRowView in objAttCalculationPunchDataView)
            {
                string strStatus = objDataRowView["DeviceId"].ToString();
                string strAttMarkingType = objDataRowView["AttenndanceMarkingType"] == System.DBNull.Value ? "" : objDataRowView["AttenndanceMarkingType"].ToString();

                string strDeviceSName = "";
                // Master device short names are looked up only when this setting is on. They end
                // up only in ReportPunchRecords; PunchDevicesName uses the row's own DeviceSName
                // column.
                if (App_MasterSettings_IsSDNameInPRecords)
                {
                    DataRow dr = Master_DeviceDetails.Select("DeviceId=" + strStatus).FirstOrDefault();
                    if (dr != null)
                    {
                        strDeviceSName = dr["DeviceSName"].ToString();
                    }
                }
                string strPunchRecordDeviceSname = "";
                // DeviceId 5 is labelled by its marking type, falling back to "ME". DeviceId 2 is
                // labelled "OD". Any other device gets the master short name or an empty label.
                if (objDataRowView["DeviceId"].ToString() == "5" && strAttMarkingType == "AttRegularize")
                {
                    strPunchRecordDeviceSname = "AttRegularize";
                }
                else if (objDataRowView["DeviceId"].ToString() == "5" && strAttMarkingType == "Android")
                {
                    strPunchRecordDeviceSname = "Android";
                }
                else if (objDataRowView["DeviceId"].ToString() == "5")
                {
                    strPunchRecordDeviceSname = "ME";
                }
                else if (objDataRowView["DeviceId"].ToString() == "2")
                {
                    strPunchRecordDeviceSname = "OD";
                }
                else
                {
                    strPunchRecordDeviceSname = strDeviceSName;
                }

                strPunchRecords.AppendLine((Convert.ToDateTime(objDataRowView["LogDate"])).ToString("HH:mm:ss") + "(" + objDataRowView["AttDirection"].ToString().Trim() + "),");
                strPunchDirections.AppendLine(objDataRowView["AttDirection"].ToString().Trim() + ",");
                strPunchDevicesName.AppendLine(objDataRowView["DeviceSName"].ToString() + ",");
                strPunchRecord.AppendLine((Convert.ToDateTime(objDataRowView["LogDate"])).ToString("HH:mm:ss") + "(" + objDataRowView["AttDirection"].ToString().Trim() + ")" + strPunchRecordDeviceSname + ",");

            }
            objProcessAttLogs.PunchDirections = strPunchDirections.ToString().Replace(Environment.NewLine, "");
            objProcessAttLogs.PunchDevicesName = strPunchDevicesName.ToString().Replace(Environment.NewLine, "");
            objProcessAttLogs.ReportPunchRecords = strPunchRecord.ToString().Replace(Environment.NewLine, "");
            objProcessAttLogs.PunchDevicesName = strPunchDevicesName.ToString().Replace(Environment.NewLine, "");
            objProcessAttLogs.PunchRecords = strPunchRecords.ToString().Replace(Environment.NewLine, "");
            // The working list is rebuilt from the final view. This replaces the single-time lists
            // set by the synthetic in/out steps.
            if (objAttCalculationPunchDataView.Count > 0)
            {
                objProcessAttLogs.AttCalculationPunch = new List<DateTime>();
                foreach (DataRowView objDataRowView in objAttCalculationPunchDataView)
                {
                    objProcessAttLogs.AttCalculationPunch.Add(Convert.ToDateTime(objDataRowView["LogDate"]));
                }
            }
            // Both properties now refer to the same list. Reassigning AttCalculationPunch below
            // leaves AttCalculationP1P2Punch holding every punch.
            objProcessAttLogs.AttCalculationP1P2Punch = objProcessAttLogs.AttCalculationPunch; ;
            // When only first and last punches count, a day of 09:00, 13:00, 14:00 and 18:00
            // reduces to 09:00 and 18:00. The middle break pair is then ignored in the duration.
            if (App_Category_IsConsiderFirstAndLastPunch && objProcessAttLogs.AttCalculationPunch != null && objProcessAttLogs.AttCalculationPunch.Count > 1)
            {
                List<DateTime> lstDateTime = new List<DateTime>();
                lstDateTime.Add(objProcessAttLogs.AttCalculationPunch[0]);
                lstDateTime.Add(objProcessAttLogs.AttCalculationPunch[objProcessAttLogs.AttCalculationPunch.Count - 1]);
                objProcessAttLogs.AttCalculationPunch = new List<DateTime>();
                objProcessAttLogs.AttCalculationPunch = lstDateTime;

            }

            if (objAttCalculationPunchDataView.Count > 0)
            {
                #region Get Employee In time and Out Time
                GetEmployeeIntime_OutTime_InDeviceId_OutDeviceId(objProcessAttLogs);
                #endregion
            }

            // Work duration needs at least one pair. A single punch only yields a late-arrival
            // figure, under the conditions below.
            if (objProcessAttLogs.AttCalculationPunch != null && objProcessAttLogs.AttCalculationPunch.Count > 1)
            {
                #region Get Employee Work Duration, Ot, & Lop...
                GetEmployeeWorkDuration(objProcessAttLogs);
                #endregion
            }
            #region On 18-Sep-2017
            else if (objProcessAttLogs.AttCalculationPunch != null && objProcessAttLogs.AttCalculationPunch.Count == 1 && ((objProcessAttLogs.LeaveStatus == ".50" && objProcessAttLogs.AttCalculationPunch[0] > App_Shift_BeginTime)
                || (!Convert.ToBoolean(objProcessAttLogs.IsOnLeave) && !Convert.ToBoolean(objProcessAttLogs.WeeklyOff) && !Convert.ToBoolean(objProcessAttLogs.IsOnCompOff) && !Convert.ToBoolean(objProcessAttLogs.IsOnRestrictedHoliday)
                && !Convert.ToBoolean(objProcessAttLogs.Holiday) && objProcessAttLogs.AttCalculationPunch[0] > App_Shift_BeginTime)))
            {
                double dblDateDiff = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, objProcessAttLogs.AttCalculationPunch[0]);
                // Lateness under the category grace time is zeroed, not reduced. With BeginTime
                // 09:00 and a 15-minute grace, 09:12 gives 0 while 09:20 gives 20.
                if (dblDateDiff < App_Category_GraceTimeForLateComing)
                {
                    dblDateDiff = 0;
                }
                objProcessAttLogs.LateAppearBy = Convert.ToInt16(dblDateDiff);
            } 
            #endregion

            // PunchRecords entries look like "(in)" or "(out)", so this catches days with no "in"
            // punch, including empty records. Unless the category sets a missed-punch status, in
            // time and all duration figures are cleared.
            if (!objProcessAttLogs.PunchRecords.Contains("in") && !App_Category_SetMissedPunchStatus)
            {
                if (IsShiftCalculatedFromAutoShift)
                {
                    objProcessAttLogs.ShiftId = 3;
                }
                objProcessAttLogs.PunchInDeviceId = 3;
                objProcessAttLogs.PunchInTime = "00:00";
                objProcessAttLogs.InTimeTemptature = "";
                objProcessAttLogs.WorkingHours = 0;
                objProcessAttLogs.OverTime = 0;
                objProcessAttLogs.OverTimeE = 0;
                objProcessAttLogs.LateAppearBy = 0;
                objProcessAttLogs.EarlyDepartureBy = 0;

            }
            }
            // This runs whether or not the filtered view had rows. It refills the flexi punch
            // table from raw logs: the whole calendar day, or through one day past the next-day
            // end when the flexi master says the shift ends next day.
            if (App_Category_FlexiShiftId > 0)
            {
                DataRow drFlexiShift = Master_FlexibleShiftDetails.Select("ShiftId=" + App_Category_FlexiShiftId).FirstOrDefault();

                if (drFlexiShift != null)
                {
                    if (drFlexiShift["IsFlexiShiftEndNextDay"] != System.DBNull.Value && Convert.ToBoolean(drFlexiShift["IsFlexiShiftEndNextDay"]))
                    {
                        objAttCalculationPunchForFlexishift = new DataView(Employee_DeviceLogsDetails, "LogDate >= '" + AttendanceDate + " 00:00' and LogDate <='" + (App_Shift_FlexiShiftNextDayEndTime.AddDays(1)).ToString("yyyy-MM-dd HH:mm:ss") + "' and DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows).ToTable();
                        objAttCalculationPunchForFlexishift = new DataView(objAttCalculationPunchForFlexishift, "DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows).ToTable();
                    }
                    else
                    {
                        objAttCalculationPunchForFlexishift = new DataView(Employee_DeviceLogsDetails, "LogDate >= '" + AttendanceDate + " 00:00' and LogDate <='" + AttendanceDate + " 23:59' and DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows).ToTable();
                        objAttCalculationPunchForFlexishift = new DataView(objAttCalculationPunchForFlexishift, "DeviceId not in(1,3)", "LogDate asc", System.Data.DataViewRowState.CurrentRows).ToTable();

                    }
                }
            }
            if (App_Category_FlexiShiftId > 0)
            {
                // Runs after the flexi table is rebuilt above, so CalculationforFlexiShift sees
                // raw punches rather than the clamped view.
                CalculationforFlexiShift(objProcessAttLogs);
            }
   
            #region REMOVE WEEKLY OFF DAY WHICH IS ON LEAVE AND VICE VERSA. 
            // The remaining steps run in a fixed order, and the save comes last. Any value a step
            // sets after AddEditEmployeeAttendanceLogs would not be stored by this call.
            AutoGrantCompOffCalculate(objProcessAttLogs);
            #endregion
            SetStatusAccordingEmployeeWorkDuration(objProcessAttLogs);
            SetP1P2P3Status(objProcessAttLogs);
            AddEditEmployeeAttendanceLogs(objProcessAttLogs);
            

        }
    }
}
