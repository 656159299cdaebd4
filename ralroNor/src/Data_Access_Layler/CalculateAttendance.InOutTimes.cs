/*
 * Works out one employee's shift and in/out punches for a single attendance day, using state
 * shared across the partial class: the punch view objAttCalculationPunchDataView, the shift table
 * Master_ShiftDetails, and the App_Shift_* and App_Category_* settings.
 * GetEmployeeAutoShiftOnWeeklyOff_Holiday picks the shift whose begin time is closest to the first
 * punch and copies that shift's settings into the App_Shift_* fields. isAttPartialDay can then
 * overwrite the shift window and duration when the date is a configured partial day.
 * GetEmployeeIntime_OutTime_InDeviceId_OutDeviceId reads the shift window as it stands when
 * called, together with the punch view, and writes in/out times, device ids, temperatures and
 * actual hours onto the ProcessAttLogs object. For a lone in punch it applies the configured
 * single-punch rule, which can add a system punch to the view.
 */
using System;
using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.Collections.Generic;
namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
        #region method
        /// <summary>
        /// Picks a shift from the first punch of the day instead of from an assigned shift. It
        /// loads every App_Shift_* field from the chosen Master_ShiftDetails row and records the
        /// shift id on the log.
        /// </summary>
        private void GetEmployeeAutoShiftOnWeeklyOff_Holiday(ProcessAttLogs objAttendanceLogs)
        {
            // With no punches nothing is chosen, and the App_Shift_* fields keep whatever values
            // they already had.
            if (objAttCalculationPunchDataView.Count > 0)
            {
                List<Double> lstDiffTime = new List<double>();
                Double MindifferTime = 0;
                // The first row of the view, in the view's current sort order, is taken as the
                // arrival time that every shift is measured against.
                String Intime = objAttCalculationPunchDataView.ToTable().Rows[0]["LogDate"].ToString();
                // Master_ShiftDetails must contain at least one row, because Min on an empty list
                // throws.
                foreach (DataRow dr in Master_ShiftDetails.Rows)
                {
                    // Each shift's begin time is placed on the processing date itself, so a punch
                    // on a different calendar date is measured across the whole day gap.
                    String shiftbegintime = objAttendanceLogs.ProcessAttDate + " " + dr["BeginTime"];
                    Double differTime = CommonFunction.DateDiff(DateInterval.Minute, Intime, shiftbegintime);
                    // Absolute minutes, so an early arrival and a late arrival count the same.
                    // Example: a punch at 09:05 gives 5 against a 09:00 shift and 715 against a
                    // 21:00 shift.
                    lstDiffTime.Add(Math.Abs(differTime));
                }
                MindifferTime = lstDiffTime.Min();
                // IndexOf returns the first match, so when two shifts are equally close the one
                // listed earlier in Master_ShiftDetails is chosen.
                int Index = lstDiffTime.IndexOf(MindifferTime);
                DataRow drCurrentShiftDetails = Master_ShiftDetails.Rows[Index];
                App_Shift_ShiftId = Convert.ToInt32(drCurrentShiftDetails["ShiftId"]);
                // Every time column is a time of day with no date, so each one is combined with
                // ProcessAttDate. All these values land on the same date even when the shift's end
                // is earlier than its begin.
                App_Shift_BeginTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["BeginTime"]);
                App_Shift_EndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["EndTime"]);
                App_Shift_Break1 = Convert.ToBoolean(drCurrentShiftDetails["Break1"]);
                App_Shift_Break2 = Convert.ToBoolean(drCurrentShiftDetails["Break2"]);
                App_Shift_Break1BeginTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["Break1BeginTime"]);
                App_Shift_Break1EndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["Break1EndTime"]);
                App_Shift_Break2BeginTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["Break2BeginTime"]);
                App_Shift_Break2EndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["Break2EndTime"]);
                App_Shift_IsGraceTimeApplicable = Convert.ToBoolean(drCurrentShiftDetails["IsGraceTimeApplicable"]);
                App_Shift_GraceTime = Convert.ToInt32(drCurrentShiftDetails["GraceTime"]);
                // A code made only of whitespace becomes an empty string. Any other code is kept
                // exactly as stored, surrounding spaces included.
                App_Shift_ShiftCode = drCurrentShiftDetails["ShiftCode"].ToString().Trim() == "" ? "" : Convert.ToString(drCurrentShiftDetails["ShiftCode"]);
                App_Shift_ShiftDuration = Convert.ToInt32(drCurrentShiftDetails["ShiftDuration"]);
                App_Shift_Break1Duration = Convert.ToInt32(drCurrentShiftDetails["Break1Duration"]);
                App_Shift_Break2Duration = Convert.ToInt32(drCurrentShiftDetails["Break2Duration"]);
                App_Shift_PunchBeginDuration = Convert.ToInt32(drCurrentShiftDetails["PunchBeginDuration"]);
                App_Shift_PunchEndDuration = Convert.ToInt32(drCurrentShiftDetails["PunchEndDuration"]);
                App_Shift_IsPunchBeginDuration = Convert.ToBoolean(drCurrentShiftDetails["IsPunchBeginDuration"]);
                App_Shift_IsPunchEndDuration = Convert.ToBoolean(drCurrentShiftDetails["IsPunchEndDuration"]);
                App_Shift_IsPartialDayApplicable = Convert.ToBoolean(drCurrentShiftDetails["IsPartialDayApplicable"]);
                App_Shift_PartialDay = Convert.ToString(drCurrentShiftDetails["PartialDay"]);
                App_Shift_PartialDayBeginTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["PartialDayBeginTime"]);
                App_Shift_PartialDayEndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["PartialDayEndTime"]);
                // Only the shift id goes onto the log here; everything else stays in the
                // App_Shift_* fields for later steps.
                objAttendanceLogs.ShiftId = App_Shift_ShiftId;
                App_Shift_HalfDayDays = Convert.ToString(drCurrentShiftDetails["HalfDayDays"]);
                // A DBNull value in either half-day flag is read as false rather than passed to
                // Convert.ToBoolean.
                App_Shift_IsMarkHalfDayTime = drCurrentShiftDetails["IsMarkHalfDayTime"] != DBNull.Value && Convert.ToBoolean(drCurrentShiftDetails["IsMarkHalfDayTime"]);
                App_Shift_IsMarkHalfEarlyBy = drCurrentShiftDetails["IsMarkHalfEarlyBy"] != DBNull.Value && Convert.ToBoolean(drCurrentShiftDetails["IsMarkHalfEarlyBy"]);
                App_Shift_MarkHalfDayTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["MarkHalfDayTime"]);
                App_Shift_MarkQuarterDayTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["MarkQuarterDayTime"]);
                App_Shift_MarkThreeQuarterDayTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drCurrentShiftDetails["MarkThreeQuarterDayTime"]);
            }
        }
        /// <summary>
        /// If the processing date is a configured partial day, replaces App_Shift_BeginTime,
        /// EndTime and ShiftDuration with the partial-day window and sets IsPartialDay on the log.
        /// It must run after the shift fields are loaded, because it overwrites them.
        /// </summary>
        public void isAttPartialDay(ProcessAttLogs objAttendanceLogs)
        {
            if (App_Shift_IsPartialDayApplicable)
            {
                // Both conditions must hold: the English weekday name has to equal
                // App_Shift_PartialDay, and the value from GetDateForWeekDay for that date has to
                // appear in the App_Shift_HalfDayDays string.
                if (Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).DayOfWeek.ToString() == App_Shift_PartialDay
                    && App_Shift_HalfDayDays.Contains(GetDateForWeekDay(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate))))
                {
                    App_Shift_IsPartialDay = true;
                    App_Shift_BeginTime = App_Shift_PartialDayBeginTime;
                    App_Shift_EndTime = App_Shift_PartialDayEndTime;
                    // A window that runs past midnight ends on the next day. Example: 22:00 to
                    // 02:00 moves the end to the next day's 02:00, so the duration below comes to
                    // 240 minutes instead of a negative value.
                    if (App_Shift_PartialDayBeginTime > App_Shift_PartialDayEndTime)
                    {
                        App_Shift_EndTime = App_Shift_EndTime.AddDays(1);
                    }
                    App_Shift_ShiftDuration = Convert.ToInt32(CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, App_Shift_EndTime));
                    objAttendanceLogs.IsPartialDay = 1;
                    // Returning here means the second partial-day rule is checked only when the
                    // first one did not match.
                    return;
                }
            }
            // This second rule uses its own weekday and day-list settings but applies the same
            // partial-day begin and end times as the first rule.
            if (App_Shift_IsPartialDay2Applicable)
            {
                if (Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).DayOfWeek.ToString() == App_Shift_PartialDay2
                    && App_Shift_HalfDay2Days.Contains(GetDateForWeekDay(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate))))
                {
                    App_Shift_IsPartialDay = true;
                    App_Shift_BeginTime = App_Shift_PartialDayBeginTime;
                    App_Shift_EndTime = App_Shift_PartialDayEndTime;
                    if (App_Shift_PartialDayBeginTime > App_Shift_PartialDayEndTime)
                    {
                        App_Shift_EndTime = App_Shift_EndTime.AddDays(1);
                    }
                    App_Shift_ShiftDuration = Convert.ToInt32(CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, App_Shift_EndTime));
                    objAttendanceLogs.IsPartialDay = 1;

                }
            }
        }

        /// <summary>
        /// Fills the in and out fields of the log from the day's punches. It first computes actual
        /// hours from the device logs that fall inside the shift window, then picks the in punch
        /// and the out punch. Last, it handles a day with only one in punch according to
        /// App_Category_ForSinglePunch.
        /// </summary>
        public void GetEmployeeIntime_OutTime_InDeviceId_OutDeviceId(ProcessAttLogs objAttendanceLogs)
        {
            // Both date-times start at the 1900-01-01 value, which stays in place when no matching
            // punch is found.
            objAttendanceLogs.InTimeDateTime = "1900-01-01 00:00:00";
            objAttendanceLogs.OutTimeDateTime = "1900-01-01 00:00:00";
            DataRow[] drPunchLogs;
            #region ActualHoursWorked
            //Get ActualHourWorked
            if (Employee_ActualHoursDeviceLogsDetails != null && Employee_ActualHoursDeviceLogsDetails.Rows.Count > 0)
            {
                // The filter bounds are inclusive and use a sortable format. Punches outside
                // App_Shift_BeginTime to EndTime, as adjusted by any partial-day rule, are
                // ignored.
                drPunchLogs = Employee_ActualHoursDeviceLogsDetails.Select("LogDate>='" + App_Shift_BeginTime.ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate<='" + App_Shift_EndTime.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                if (drPunchLogs.Length > 0)
                {
                    // The first and last matched rows, in the order Select returns them, give the
                    // actual in and out times. A single match sets only the in time and leaves
                    // ActualHourWorked unset.
                    objAttendanceLogs.ActualHourInTime = Convert.ToDateTime(drPunchLogs[0]["LogDate"]).ToString("HH:mm");
                    if (drPunchLogs.Length > 1)
                    {
                        Int32 PunchcountCloseOut = drPunchLogs.Length - 1;
                        objAttendanceLogs.ActualHourOutTime = Convert.ToDateTime(drPunchLogs[PunchcountCloseOut]["LogDate"]).ToString("HH:mm");
                        var differTime = CommonFunction.DateDiff(DateInterval.Minute, drPunchLogs[0]["LogDate"], drPunchLogs[PunchcountCloseOut]["LogDate"]);
                        objAttendanceLogs.ActualHourWorked = ConvertMinuteToProperFormat(differTime);
                    }
                }
            }
            #endregion
            #region Intime,OutTime,IsSinglePunch
            if (objAttCalculationPunchDataView.Count > 0)
            {
                //Select inTime few punch record
                foreach (DataRowView objDataRow in objAttCalculationPunchDataView)
                {
                    // "in" is compared without trimming, but a blank direction is trimmed first. A
                    // punch with no direction therefore counts as an in punch.
                    if ((objDataRow["AttDirection"].ToString() == "in" || objDataRow["AttDirection"].ToString().Trim() == ""))
                    {
                        // An in work code of -1 means no filter, so the first in or blank punch is
                        // taken. Otherwise the punch's WorkCode must equal the configured code.
                        if (App_MasterSettings_InWorkCode == -1)
                        {
                            objAttendanceLogs.PunchInTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("HH:mm:ss");
                            objAttendanceLogs.InTimeTemptature = objDataRow["Temperature"] == DBNull.Value ? "" : objDataRow["Temperature"].ToString();

                            objAttendanceLogs.InTimeDateTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                            objAttendanceLogs.PunchInDeviceId = Convert.ToInt32(objDataRow["DeviceId"]);
                            // Only the first qualifying in punch is kept.
                            break;
                        }
                        else if (objDataRow["WorkCode"].ToString() == App_MasterSettings_InWorkCode.ToString())
                        {
                            objAttendanceLogs.PunchInTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("HH:mm:ss");
                            objAttendanceLogs.InTimeDateTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                            objAttendanceLogs.PunchInDeviceId = Convert.ToInt32(objDataRow["DeviceId"]);
                            objAttendanceLogs.InTimeTemptature = objDataRow["Temperature"] == DBNull.Value ? "" : objDataRow["Temperature"].ToString();

                            break;
                        }
                    }
                    // When missed-punch status is enabled, an out punch met before any qualifying
                    // in punch is taken as the out time, and the loop stops. The in fields then
                    // stay at their reset values.
                    if (App_Category_SetMissedPunchStatus && objDataRow["AttDirection"].ToString() == "out")
                    {
                        if (App_MasterSettings_OutWorkCode == -1)
                        {
                            objAttendanceLogs.PunchOutTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("HH:mm:ss");
                            objAttendanceLogs.OutTimeDateTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                            objAttendanceLogs.PunchOutDeviceId = Convert.ToInt32(objDataRow["DeviceId"]);
                            objAttendanceLogs.OutTimeTemptature = objDataRow["Temperature"] == DBNull.Value ? "" : Convert.ToString(objDataRow["Temperature"]);
                            break;
                        }
                        else if (objDataRow["WorkCode"].ToString() == App_MasterSettings_OutWorkCode.ToString())
                        {
                            objAttendanceLogs.PunchOutTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("HH:mm:ss");
                            objAttendanceLogs.OutTimeDateTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                            objAttendanceLogs.PunchOutDeviceId = Convert.ToInt32(objDataRow["DeviceId"]);
                            objAttendanceLogs.OutTimeTemptature = objDataRow["Temperature"] == DBNull.Value ? "" : Convert.ToString(objDataRow["Temperature"]);
                            break;
                        }
                    }
                }
                //Select outTime few punch record
                if (objAttCalculationPunchDataView.Count > 1)
                {
                    // With two or more punches, the last row of the view becomes the out punch by
                    // default. This replaces any out value set in the loop above.
                    Int32 PunchcountCloseOut = objAttCalculationPunchDataView.Count;
                    objAttendanceLogs.PunchOutTime = Convert.ToDateTime(objAttCalculationPunchDataView[PunchcountCloseOut - 1]["LogDate"]).ToString("HH:mm:ss");
                    objAttendanceLogs.OutTimeDateTime = Convert.ToDateTime(objAttCalculationPunchDataView[PunchcountCloseOut - 1]["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                    objAttendanceLogs.PunchOutDeviceId = Convert.ToInt32(objAttCalculationPunchDataView[PunchcountCloseOut - 1]["DeviceId"]);
                    objAttendanceLogs.OutTimeTemptature = objAttCalculationPunchDataView[PunchcountCloseOut - 1]["Temperature"] == DBNull.Value ? "" : Convert.ToString(objAttCalculationPunchDataView[PunchcountCloseOut - 1]["Temperature"]);
                    // When first/last punch mode is off, the out fields are cleared and filled
                    // from the last row marked "out", with no work-code check. If no row is marked
                    // "out", the out time stays empty and the date-time stays at 1900-01-01.
                    if (!App_Category_IsConsiderFirstAndLastPunch)
                    {
                        objAttendanceLogs.PunchOutTime = "";
                        objAttendanceLogs.OutTimeTemptature = "";
                        objAttendanceLogs.OutTimeDateTime = "1900-01-01 00:00:00";
                        foreach (DataRowView objDataRow in objAttCalculationPunchDataView)
                        {
                            if (objDataRow["AttDirection"].ToString() == "out")
                            {
                                objAttendanceLogs.PunchOutTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("HH:mm:ss");
                                objAttendanceLogs.OutTimeDateTime = Convert.ToDateTime(objDataRow["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                                objAttendanceLogs.PunchOutDeviceId = Convert.ToInt32(objDataRow["DeviceId"]);
                                objAttendanceLogs.OutTimeTemptature = objDataRow["Temperature"] == DBNull.Value ? "" : Convert.ToString(objDataRow["Temperature"]);
                            }
                        }
                    }
                }
                else if (objAttCalculationPunchDataView.Count == 1 && objAttCalculationPunchDataView[0]["AttDirection"].ToString() == "out")
                {
                    // A single punch marked "out" is used as the out time, and the in fields stay
                    // unset.
                    objAttendanceLogs.PunchOutTime = Convert.ToDateTime(objAttCalculationPunchDataView[0]["LogDate"]).ToString("HH:mm:ss");
                    objAttendanceLogs.OutTimeDateTime = Convert.ToDateTime(objAttCalculationPunchDataView[0]["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                    objAttendanceLogs.PunchOutDeviceId = Convert.ToInt32(objAttCalculationPunchDataView[0]["DeviceId"]);
                    objAttendanceLogs.OutTimeTemptature = objAttCalculationPunchDataView[0]["Temperature"] == DBNull.Value ? "" : Convert.ToString(objAttCalculationPunchDataView[0]["Temperature"]);
                    objAttendanceLogs.PunchOutTime = Convert.ToDateTime(objAttCalculationPunchDataView[0]["LogDate"]).ToString("HH:mm:ss");
                }
                //Get IsSinglePunch status
                if (objAttCalculationPunchDataView.Count == 1)
                {
                    // Single-punch rules apply only when the lone punch is an in punch or has no
                    // direction. If the setting matches none of the branches, only IsSinglePunch
                    // is set.
                    if (objAttCalculationPunchDataView[0]["AttDirection"].ToString() == "in" || objAttCalculationPunchDataView[0]["AttDirection"].ToString().Trim() == "")
                    {
                        objAttendanceLogs.IsSinglePunch = true;
                        DateTime objNewPunchDateTime = new DateTime();
                        if (App_Category_ForSinglePunch == "In punch + 1 mins")
                        {
                            // The synthetic out punch is one minute after the lone in punch.
                            objNewPunchDateTime = Convert.ToDateTime(objAttCalculationPunchDataView[0]["LogDate"]).AddMinutes(1);
                            // Columns are set by position, so this depends on the column order of
                            // the table behind the view. EndEdit commits the new row to that
                            // table, which means later readers of the view can see the system
                            // punch.
                            DataRowView objNewPunch = objAttCalculationPunchDataView.AddNew();
                            objNewPunch.BeginEdit();
                            objNewPunch[0] = 1;
                            objNewPunch[1] = DateTime.Now;
                            objNewPunch[2] = objEmployeeDataRow["EmployeeCodeInDevice"].ToString();
                            objNewPunch[3] = objNewPunchDateTime;
                            objNewPunch[4] = "out";
                            objNewPunch[5] = "out";
                            objNewPunch[6] = "out";
                            objNewPunch[7] = "0";
                            objNewPunch[8] = "0";
                            objNewPunch[9] = "System Entry";
                            objNewPunch[10] = 4;
                            objNewPunch[11] = "";
                            objNewPunch.EndEdit();
                            // The system time is also appended to AttCalculationPunch, so
                            // calculations that read that list see a second punch.
                            objAttendanceLogs.AttCalculationPunch.Add(objNewPunchDateTime);
                            // The "(SE)" suffix marks the out time as system-generated. This
                            // branch sets OutTimeDateTime, as the Shift End Time branch does.
                            objAttendanceLogs.PunchOutTime = objNewPunchDateTime.ToString("HH:mm:ss") + "(SE)";
                            objAttendanceLogs.OutTimeDateTime = objNewPunchDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                            objAttendanceLogs.PunchOutDeviceId = 4;
                            objAttendanceLogs.OutTimeTemptature = "";
                            // PunchRecords gets the system time with an "(out)" tag, the same as a
                            // real out punch.
                            objAttendanceLogs.PunchRecords = objAttendanceLogs.PunchRecords + objNewPunchDateTime.ToString("HH:mm:ss") + "(out)";
                            return;
                        }

                        else if (App_Category_ForSinglePunch == "Shift End Time")
                        {
                            // The synthetic out punch is the shift end, after any partial-day
                            // adjustment made to App_Shift_EndTime.
                            objNewPunchDateTime = App_Shift_EndTime;
                            DataRowView objNewPunch = objAttCalculationPunchDataView.AddNew();
                            objNewPunch.BeginEdit();
                            objNewPunch[0] = 1;
                            objNewPunch[1] = DateTime.Now;
                            objNewPunch[2] = objEmployeeDataRow["EmployeeCodeInDevice"].ToString();
                            objNewPunch[3] = objNewPunchDateTime;
                            objNewPunch[4] = "out";
                            objNewPunch[5] = "out";
                            objNewPunch[6] = "out";
                            objNewPunch[7] = "0";
                            objNewPunch[8] = "0";
                            objNewPunch[9] = "System Entry";
                            objNewPunch[10] = 4;
                            objNewPunch[11] = "";
                            objNewPunch.EndEdit();
                            objAttendanceLogs.AttCalculationPunch.Add(objNewPunchDateTime);
                            objAttendanceLogs.PunchOutTime = objNewPunchDateTime.ToString("HH:mm:ss") + "(SE)";
                            objAttendanceLogs.OutTimeDateTime = objNewPunchDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                            objAttendanceLogs.OutTimeTemptature = "";
                            objAttendanceLogs.PunchOutDeviceId = 4;
                            objAttendanceLogs.PunchRecords = objAttendanceLogs.PunchRecords + objNewPunchDateTime.ToString("HH:mm:ss") + "(out)";
                            return;
                        }
                        else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                        {
                            // No punch is added. The out time is shown as "00:00" and
                            // OutTimeDateTime keeps its 1900-01-01 value.
                            objAttendanceLogs.PunchOutTime = "00:00";
                            objAttendanceLogs.OutTimeTemptature = "";

                            return;
                        }
                        else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                        {
                            // Lateness is computed only on a normal working day. On leave, weekly
                            // off, comp off, restricted holiday or holiday it is left unchanged.
                            if (!Convert.ToBoolean(objAttendanceLogs.IsOnLeave) &&
                                   !Convert.ToBoolean(objAttendanceLogs.WeeklyOff) &&
                                 !Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) &&
                                 !Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) &&
                                 !Convert.ToBoolean(objAttendanceLogs.Holiday))
                            {
                                //For Arrival
                                if (objAttendanceLogs.AttCalculationPunch[0] > App_Shift_BeginTime)
                                {
                                    // This reads AttCalculationPunch[0], so the list must already
                                    // hold the in punch. Example: shift begin 09:00 and punch
                                    // 09:12 give 12 minutes.
                                    Double diffMinutes = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, objAttendanceLogs.AttCalculationPunch[0]);
                                    // Lateness under the grace period counts as zero. Example: 12
                                    // minutes with a 15-minute grace gives 0, while a 10-minute
                                    // grace keeps 12.
                                    if (diffMinutes < App_Category_GraceTimeForLateComing)
                                    {
                                        diffMinutes = 0;
                                    }
                                    objAttendanceLogs.LateAppearBy = Convert.ToInt32(diffMinutes);
                                    // With a short leave, lateness up to the short-leave duration
                                    // is waived. Example: 25 minutes late with a 30-minute short
                                    // leave gives 0.
                                    if (objAttendanceLogs.IsOnShortLeave == 1 && objAttendanceLogs.LateAppearBy <= App_Category_ShortLeaveDurationMins)
                                    {
                                        objAttendanceLogs.LateAppearBy = 0;
                                    }
                                }
                            }
                            objAttendanceLogs.PunchOutTime = "00:00";
                            // This branch writes the date alone, without the time part the other
                            // branches use.
                            objAttendanceLogs.OutTimeDateTime = "1900-01-01";
                            objAttendanceLogs.OutTimeTemptature = "";
                            return;
                        }
                        else if (App_Category_ForSinglePunch == "No Shift +Absent")
                        {
                            // On a normal working day the lone punch is discarded completely. On
                            // leave or off days nothing further changes, and the in punch is kept.
                            if (!Convert.ToBoolean(objAttendanceLogs.IsOnLeave) &&
                            !Convert.ToBoolean(objAttendanceLogs.WeeklyOff) &&
                            !Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) &&
                            !Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) &&
                            !Convert.ToBoolean(objAttendanceLogs.Holiday))
                            {
                                objAttendanceLogs.PunchOutTime = "00:00";
                                objAttendanceLogs.OutTimeDateTime = "1900-01-01 00:00:00";
                                objAttendanceLogs.OutTimeTemptature = "";
                                objAttendanceLogs.PunchInTime = "00:00";
                                objAttendanceLogs.InTimeTemptature = "";
                                objAttendanceLogs.InTimeDateTime = "1900-01-01 00:00:00";
                                // The shift id and both device ids are set to 3.
                                objAttendanceLogs.ShiftId = 3;
                                objAttendanceLogs.PunchInDeviceId = 3;
                                objAttendanceLogs.PunchOutDeviceId = 3;

                                // Emptying the list means later calculations see no punches for
                                // the day.
                                objAttendanceLogs.AttCalculationPunch = new List<DateTime>();
                                return;
                            }
                        }
                        else if (App_Category_ForSinglePunch == "Mark Half Day")
                        {
                            // Only on a normal working day are the out fields cleared. Otherwise
                            // the in punch and out fields stay as set above.
                            if (!Convert.ToBoolean(objAttendanceLogs.IsOnLeave) &&
                            !Convert.ToBoolean(objAttendanceLogs.WeeklyOff) &&
                            !Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) &&
                            !Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) &&
                            !Convert.ToBoolean(objAttendanceLogs.Holiday))
                            {
                                objAttendanceLogs.PunchOutTime = "00:00";
                                objAttendanceLogs.OutTimeDateTime = "1900-01-01 00:00:00";
                                objAttendanceLogs.OutTimeTemptature = "";
                                return;
                            }
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
    }
}
