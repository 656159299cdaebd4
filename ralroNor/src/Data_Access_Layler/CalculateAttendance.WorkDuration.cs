/*
 * Computes one employee-day's attendance figures and writes them onto the ProcessAttLogs object
 * passed in: work and total duration, break time, late arrival, early departure, missed-punch
 * flags, overtime and its bucket, and comp-off. Inputs are the punch list AttCalculationPunch,
 * whose first and last entries are treated as the day's first and last punch, the comma-separated
 * PunchRecords text with direction tags, the class-level punch DataView, and many App_ shift,
 * category and master settings held on the class. Order matters. Break minutes are found before
 * they are deducted. Late and early figures are set before grace and short-leave allowances clear
 * them. Raw overtime is copied to OverTimeE before the minimum, caps, rounding and approval change
 * OverTime.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor.ClassObj;
using System.Security.Cryptography;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
        /// <summary>
        /// Fills the calculated fields of one employee-day in place and returns nothing. Many steps
        /// read AttCalculationPunch[0] or its last entry, so an empty punch list throws an index
        /// exception at the start.
        /// </summary>
        public void GetEmployeeWorkDuration(ProcessAttLogs objAttendanceLogs)
        {
            #region GetEmployeeWorkDuration
            // Work minutes. This starts as the first-to-last span clipped to the shift. Depending
            // on settings, it is later replaced by paired in/out sums or the shift-duration
            // formula, or reduced by break deduction.
            double WorkDurationMinutes = 0;
            double TotalDurationMinutes = 0;

            // Shift bounds as minute-precision text. Only the overtime formulas use these, passing
            // them to DateDiff as strings, so any seconds on the shift times are dropped there.
            string ShiftBeginTime = App_Shift_BeginTime.ToString("yyyy-MM-dd HH:mm");
            string ShiftEndTime = App_Shift_EndTime.ToString("yyyy-MM-dd HH:mm");
          
            // Raw span from the first to the last punch, with no clipping to the shift. Punches at
            // 08:40 and 18:25 give 585 minutes.
            TotalDurationMinutes = CommonFunction.DateDiff(DateInterval.Minute, objAttendanceLogs.AttCalculationPunch[0], objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1]);

            DateTime FirstPunchForWorkDuration = objAttendanceLogs.AttCalculationPunch[0];
            DateTime LastPunchForWorkDuration = objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1];

            // Work is counted only from shift begin, so an arrival before it is moved up to the
            // begin time.
            if (objAttendanceLogs.AttCalculationPunch[0] < App_Shift_BeginTime)
            {
                FirstPunchForWorkDuration = App_Shift_BeginTime;
            }

            // A departure after shift end is cut back to the end. With a 09:00–18:00 shift and
            // punches at 08:40 and 18:25, the work span becomes 09:00–18:00, or 540 minutes, while
            // the total stays 585.
            if (objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1] > App_Shift_EndTime)
            {
                LastPunchForWorkDuration = App_Shift_EndTime;
            }

            WorkDurationMinutes = CommonFunction.DateDiff(DateInterval.Minute, FirstPunchForWorkDuration, LastPunchForWorkDuration);

            #region Break Duration

            // Break minutes that are later deducted from work and subtracted from weekly-off or
            // holiday overtime. This stays 0 when Break 1 is off, because all break logic,
            // including the Break 2 addition, sits inside that branch.
            int BreakDuration = 0;
            // Copy of the break total taken before the minimum-break floor is applied. Total
            // duration is reduced by this value, not by the floored one.
            int BreakHourDurationTemp = 0;

            if (App_Shift_Break1)
            {
                // Starts from the configured Break 1 length. The two punch-based checks below
                // replace this value when they find a pair, and the interrupted-punch mode resets
                // it to 0 and sums gaps instead.
                BreakDuration += App_Shift_Break1Duration;

                // A positive break-out work code means the break is read from punch rows in the
                // DataView tagged with either the break-out or the break-in work code.
                if (App_MasterSettings_BreakOutWorkCode > 0)
                {
                    List<DateTime> lstBreakOutInTime = new List<DateTime>();

                    foreach (DataRowView dr in objAttCalculationPunchDataView)
                    {
                        // Work codes are compared as text, so a row matches when its WorkCode
                        // column renders the same as either configured code.
                        if (dr["WorkCode"].ToString() == App_MasterSettings_BreakOutWorkCode.ToString() || dr["WorkCode"].ToString() == App_MasterSettings_BreakInWorkCode.ToString())
                        {
                            lstBreakOutInTime.Add(Convert.ToDateTime(dr["LogDate"]));
                        }
                    } 
                    
                    // At least two tagged rows are needed. The break runs from the first to the
                    // last tagged row in view order, and rows in between are ignored. With one row
                    // or none, the configured length stays.
                    if (lstBreakOutInTime.Count > 1)
                    {
                        DateTime BreakOutTime = lstBreakOutInTime[0];
                        DateTime BreakInTime = lstBreakOutInTime[lstBreakOutInTime.Count - 1];

                        BreakDuration = CommonFunction.DateDiff_int(DateInterval.Minute, BreakOutTime.ToString("yyyy-MM-dd HH:mm:ss"), BreakInTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                }

                // Both tolerances must be positive, and they widen the Break 1 window. For
                // example, a 13:00–13:30 break with 15 minutes on each side accepts punches from
                // 12:45 to 13:45.
                if (App_Shift_Break1PunchBeginBefore > 0 && App_Shift_Break1PunchEndAfter > 0)
                {
                    DateTime ActualBreakBeginTime = App_Shift_Break1BeginTime.AddMinutes(-App_Shift_Break1PunchBeginBefore);
                    DateTime ActualBreakEndTime = App_Shift_Break1EndTime.AddMinutes(App_Shift_Break1PunchEndAfter);

                    // Punches inside the widened window, in list order. When two or more fall
                    // there, their first and last define the break, overriding the work-code
                    // result above.
                    List<DateTime> lstBreakOutIn = objAttendanceLogs.AttCalculationPunch.Where(obj => obj >= ActualBreakBeginTime && obj <= ActualBreakEndTime).ToList();

                    if (lstBreakOutIn.Count > 1)
                    {
                        DateTime BreakOutTime = lstBreakOutIn[0];
                        DateTime BreakInTime = lstBreakOutIn[lstBreakOutIn.Count - 1];
                        // The first punch in the window is stored as Break1InTime and the last as
                        // Break1OutTime, both as time of day only.
                        objAttendanceLogs.Break1InTime = lstBreakOutIn[0].ToString("HH:mm:ss");
                        objAttendanceLogs.Break1OutTime = lstBreakOutIn[lstBreakOutIn.Count - 1].ToString("HH:mm:ss");

                        // Break length runs from the first to the last window punch. Punches at
                        // 12:58 and 13:41 give 43 minutes.
                        BreakDuration = CommonFunction.DateDiff_int(DateInterval.Minute, BreakOutTime.ToString("yyyy-MM-dd HH:mm:ss"), BreakInTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                }


                // Interrupted-punch mode discards every earlier break figure. Instead it sums the
                // gaps between alternating punches taken from the PunchRecords text.
                if (App_Category_IsConIntrPunchInBreak)
                {
                    BreakDuration = 0;

                    List<DateTime> lstAttendancePunch = new List<DateTime>();

                    // PunchRecords is comma-separated. Empty pieces are skipped, and the direction
                    // tags are stripped so only the time text remains.
                    foreach (String str in objAttendanceLogs.PunchRecords.Split(','))
                    {
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            string AttTime = str.Replace("(in)", "").Replace("(out)", "").Replace("()", "");

                            // Each time is attached to the processing date, so a punch after
                            // midnight on an overnight shift lands on the same calendar date as
                            // the others.
                            DateTime ActualPunch = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + AttTime);

                            lstAttendancePunch.Add(ActualPunch);
                        }

                    }

                    // Only punches strictly later than the work start are kept, which drops the
                    // first punch when it equals the work start.
                    List<DateTime> lstMatchAttendacnePunch = lstAttendancePunch.Where(obj => obj > FirstPunchForWorkDuration).ToList();

                    // Punches are taken in pairs (0,1), (2,3) and so on, and each pair's gap is
                    // added as break time. For punches at 09:00, 13:00, 13:30 and 18:00, the
                    // matched list is 13:00, 13:30, 18:00, so 30 minutes count. The last punch has
                    // no partner, so the index error is caught and that step adds nothing.
                    for (int i = 0; i < lstMatchAttendacnePunch.Count; i += 2)
                    {
                        try
                        {
                            int DurationType = 1;
                            int BreakExcessTime = CommonFunction.DateDiff_int((DateInterval)DurationType, Convert.ToDateTime(lstMatchAttendacnePunch[i]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(lstMatchAttendacnePunch[i + 1]).ToString("yyyy-MM-dd HH:mm:ss"));
                            BreakDuration += BreakExcessTime;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Break 2's length is added on top of the Break 1 result. This happens only when
                // Break 1 is enabled, since the check is nested in that branch.
                if (App_Shift_Break2)
                {
                    BreakDuration += App_Shift_Break2Duration;
                }


                BreakHourDurationTemp = BreakDuration;

                // A positive minimum raises any shorter break to it. With a 30-minute minimum, a
                // 20-minute break is stored and deducted from work as 30.
                if (App_Shift_MinBreak1Duration > 0)
                {
                    if (BreakDuration <= App_Shift_MinBreak1Duration)
                    {
                        BreakDuration = App_Shift_MinBreak1Duration;
                    }
                }


                // The stored break hours use the floored value.
                objAttendanceLogs.BreakHourDuration = BreakDuration;
            }

            #endregion Break Duration

            #region Total Shift Hours

            int ShiftDuration = 0;
            // Planned shift minutes. The shift-duration cap below reads this before break
            // deduction. The "Total Duration - Shift Hours" overtime reads it after break
            // deduction has lowered it.
            ShiftDuration = App_Shift_ShiftDuration;

            #endregion Total Shift Hours

            #region Late Appears and Early Departure

            // Late and early minutes stay doubles until they are converted to whole minutes on the
            // log near the end.
            double LateAppearBy = 0;
            double EarlyDepartureBy = 0;
            // Minutes from shift end to the last punch, negative when the employee left before
            // shift end. It is set later and used only for the late-coming adjustment.
            double ActualOTTime = 0;

            // Plain late arrival applies only when no leave, comp-off or restricted-holiday flag
            // is set and the first punch is after shift begin. A 09:00 shift with a 09:20 first
            // punch gives 20.
            if (!Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && !Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && !Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) && (objAttendanceLogs.AttCalculationPunch[0] > App_Shift_BeginTime))
            {
                LateAppearBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, objAttendanceLogs.AttCalculationPunch[0]);
            }

            // With a quarter-day leave status, late arrival is measured even when a leave,
            // comp-off or restricted-holiday flag is set, which the check above excludes.
            if (objAttendanceLogs.LeaveStatus == ".25")
            {
                if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) || Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) || Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday))
                {
                    if (objAttendanceLogs.AttCalculationPunch[0] > App_Shift_BeginTime)
                    {
                        LateAppearBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, objAttendanceLogs.AttCalculationPunch[0]);
                    }
                }
            }

            // With a half-day leave status, early departure is measured whatever the leave flags
            // are.
            if (objAttendanceLogs.LeaveStatus == ".50")
            {
                // Only a last punch before shift end counts. If that punch is also before shift
                // begin, the whole shift counts as early departure, for example 540 minutes for
                // 09:00–18:00.
                if (objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1] < App_Shift_EndTime)
                {
                    if (objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1] > App_Shift_BeginTime)
                    {
                        EarlyDepartureBy = CommonFunction.DateDiff(DateInterval.Minute, objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1], App_Shift_EndTime);
                    }
                    else
                    {
                        EarlyDepartureBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, App_Shift_EndTime);
                    }
                }
            }

            // Without leave, comp-off or restricted-holiday flags, early departure is measured the
            // same way. A last punch at 17:15 on a 09:00–18:00 shift gives 45.
            if (!Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && !Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && !Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday))
            {
                if (objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1] < App_Shift_EndTime)
                {
                    if (objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1] > App_Shift_BeginTime)
                    {
                        EarlyDepartureBy = CommonFunction.DateDiff(DateInterval.Minute, objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1], App_Shift_EndTime);
                    }
                    else
                    {
                        EarlyDepartureBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, App_Shift_EndTime);
                    }
                }
            }

            #region ShortLeaveCalculation

            // On a short-leave day, late arrival is measured whatever the leave flags are,
            // replacing any earlier value.
            if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave))
            {
                if (objAttendanceLogs.AttCalculationPunch != null && objAttendanceLogs.AttCalculationPunch.Count > 0)
                {
                    if ((objAttendanceLogs.AttCalculationPunch[0] > App_Shift_BeginTime))
                    {
                        LateAppearBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, objAttendanceLogs.AttCalculationPunch[0]);
                        try
                        {
                            // Negative values are cleared. Convert.ToInt16 throws
                            // OverflowException outside the Int16 range, and that case is also
                            // cleared to 0. The converted value itself is not kept.
                            if (Convert.ToInt16(LateAppearBy) < 0)
                                LateAppearBy = 0;
                        }
                        catch (Exception)
                        {
                            LateAppearBy = 0;
                        }
                    }
                }
            }

            // On short-leave days, early departure is measured from the last punch to shift end.
            // This holds even when that punch falls before shift begin, instead of counting the
            // whole shift.
            if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave))
            {
                if (objAttendanceLogs.AttCalculationPunch != null && objAttendanceLogs.AttCalculationPunch.Count > 0)
                {
                    if (objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1] < App_Shift_EndTime)
                    {
                        EarlyDepartureBy = CommonFunction.DateDiff(DateInterval.Minute, objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1], App_Shift_EndTime);
                        try
                        {
                            if (Convert.ToInt16(EarlyDepartureBy) < 0)
                                EarlyDepartureBy = 0;
                        }
                        catch (Exception)
                        {
                            EarlyDepartureBy = 0;
                            ;
                        }
                    }
                }
            }

            #endregion ShortLeaveCalculation

            #region HalfDayLeaveCalculation

            // On a half-day leave, when the shift has a half-day window, lateness and early going
            // are measured against that window instead of the full shift. The results override
            // every earlier value.
            if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveStatus == ".50")
            {
                // The shift row is looked up by ShiftId in the shift details table. Without a
                // matching row, the earlier figures stand.
                DataRow dataRowShiftDetails = Master_ShiftDetails.Select("ShiftId=" + App_Shift_ShiftId).FirstOrDefault();

                if (dataRowShiftDetails != null)
                {
                    // When HalfDayStartFrom is the text 00:00, this block is skipped and the
                    // earlier figures stand.
                    if (dataRowShiftDetails["HalfDayStartFrom"].ToString() != "00:00")
                    {
                        // An unset half-day begin (DateTime.MinValue), or a first punch at or
                        // before it, gives no lateness.
                        if ((objAttendanceLogs.AttCalculationPunch[0] > App_Shift_BeginTimeHalfDayLeave && App_Shift_BeginTimeHalfDayLeave != DateTime.MinValue))
                        {
                            LateAppearBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTimeHalfDayLeave, objAttendanceLogs.AttCalculationPunch[0]);
                        }
                        else
                        {
                            LateAppearBy = 0;
                        }

                        // Early going follows the full-shift pattern but uses the half-day end. A
                        // last punch at or after the half-day end clears it.
                        if (objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1] < App_Shift_EndTimeHalfDayLeave)
                        {
                            if (objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1] > App_Shift_BeginTimeHalfDayLeave)
                            {
                                EarlyDepartureBy = CommonFunction.DateDiff(DateInterval.Minute, objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1], App_Shift_EndTimeHalfDayLeave);
                            }
                            else
                            {
                                EarlyDepartureBy = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTimeHalfDayLeave, App_Shift_EndTimeHalfDayLeave);
                            }
                        }
                        else
                        {
                            EarlyDepartureBy = 0;
                        }

                        // Convert.ToInt16 rounds each value to a whole minute, with halves going
                        // to the even number. A value outside the Int16 range throws, and both
                        // values are then cleared.
                        try
                        {
                            LateAppearBy = Convert.ToInt16(LateAppearBy);
                            EarlyDepartureBy = Convert.ToInt16(EarlyDepartureBy);
                        }
                        catch (Exception)
                        {
                            LateAppearBy = 0;
                            EarlyDepartureBy = 0;
                        }
                    }
                }
            }

            #endregion HalfDayLeaveCalculation

            #endregion Late Appears and Early Departure

            #region Work Duration and Total Duration			
            // When the setting is off, work and total duration are rebuilt from in/out pairs in
            // PunchRecords, replacing the span values computed at the start.
            if (!App_Category_IsConsiderFirstAndLastPunch)
            {
                WorkDurationMinutes = 0;
                List<DateTime> lstWorkDurationTime = new List<DateTime>();
                // Working copy of the punch text. Consumed pairs are cut off its front, so each
                // out entry is paired only once.
                string attendanceRecord = objAttendanceLogs.PunchRecords;
                // Start and end of the previous pair, used to detect when later times have passed
                // midnight.
                DateTime StartAttTemp = DateTime.MinValue;
                DateTime EndAttTemp = DateTime.MinValue;

                // Entries hold a time followed by an in or out tag. For each entry containing
                // "out", the scan walks backwards to the nearest entry containing "in".
                for (int i = 0; i < attendanceRecord.Split(',').Length; i++)
                {
                    if (attendanceRecord.Split(',')[i].ToString().Contains("out"))
                    {
                        for (int j = i; j >= 0; j--)
                        {
                            if (attendanceRecord.Split(',')[j].ToString().Contains("in"))
                            {
                                string path1 = attendanceRecord.Split(',')[j].ToString();
                                string path2 = attendanceRecord.Split(',')[i].ToString();
                                // Only the first five characters, the HH:mm time, are used, so any
                                // seconds are dropped.
                                string AttTimeIn2 = path1.Substring(0, 5);
                                string AttTimeOut2 = path2.Substring(0, 5);
                                DateTime ActualPunchIn = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + AttTimeIn2);
                                DateTime ActualPuchOut = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + AttTimeOut2);
                                // A time earlier than the previous pair's start or end is treated
                                // as after midnight and moved to the next day. An in later than
                                // its out also pushes the out to the next day.
                                if (StartAttTemp > ActualPunchIn)
                                {
                                    ActualPunchIn = ActualPunchIn.AddDays(1);
                                }
                                if (EndAttTemp > ActualPuchOut)
                                {
                                    ActualPuchOut = ActualPuchOut.AddDays(1);
                                }
                                if (ActualPunchIn > ActualPuchOut)
                                {
                                    ActualPuchOut = ActualPuchOut.AddDays(1);
                                }

                                // Pairs are clipped to the shift. An in before begin with an out
                                // after begin starts at begin, and an out past shift end stops at
                                // the end.
                                if (ActualPunchIn < App_Shift_BeginTime && ActualPuchOut > App_Shift_BeginTime)
                                {
                                    ActualPunchIn = App_Shift_BeginTime;
                                }
                                if (ActualPunchIn < App_Shift_EndTime && ActualPuchOut > App_Shift_EndTime)
                                {
                                    ActualPuchOut = App_Shift_EndTime;
                                }

                                // After clipping, an in still later than its out pushes the out
                                // forward a day again. This check runs twice, and each run can add
                                // a day.
                                if (ActualPunchIn > ActualPuchOut)
                                {
                                    ActualPuchOut = ActualPuchOut.AddDays(1);
                                }

                                if (ActualPunchIn > ActualPuchOut)
                                {
                                    ActualPuchOut = ActualPuchOut.AddDays(1);
                                }

                                // The consumed in and out text is removed from the front of the
                                // working copy. What remains starts with the separator after the
                                // out entry.
                                attendanceRecord = attendanceRecord.Remove(0, attendanceRecord.IndexOf(path1) + path1.Length);
                                attendanceRecord = attendanceRecord.Remove(0, attendanceRecord.IndexOf(path2) + path2.Length);
                                // Such a pair is consumed but not counted. Its in is after shift
                                // end, or before begin, which can only happen when its out is at
                                // or before begin, since otherwise it was clipped.
                                if (ActualPunchIn > App_Shift_EndTime || ActualPunchIn < App_Shift_BeginTime)
                                {
                                    // Resetting i restarts the scan on the shortened text. The
                                    // loop increment makes it resume at index 1, skipping the
                                    // empty piece before the leading separator.
                                    i = 0; break;
                                }
                                // The out is capped at shift end again, covering a day roll above
                                // that moved it past the end.
                                if (ActualPuchOut > App_Shift_EndTime)
                                {
                                    ActualPuchOut = App_Shift_EndTime;
                                }
                                StartAttTemp = ActualPunchIn;
                                EndAttTemp = ActualPuchOut;
                                // Pairs are stored flat, in then out, so even indexes hold ins and
                                // odd indexes hold outs.
                                lstWorkDurationTime.Add(ActualPunchIn);
                                lstWorkDurationTime.Add(ActualPuchOut);
                                i = 0; break;
                            }
                        }
                    }
                }


                // Sums each pair. For 09:00(in), 13:00(out), 13:30(in), 18:30(out) on a
                // 09:00–18:00 shift, this gives 240 + 270 = 510 minutes.
                for (int k = 1; k < lstWorkDurationTime.Count; k += 2)
                {
                    WorkDurationMinutes += CommonFunction.DateDiff(DateInterval.Minute, lstWorkDurationTime[k - 1], lstWorkDurationTime[k]);
                }

                // Total duration repeats the pairing on a fresh copy of the text, with no shift
                // clipping, no dropping of pairs outside the shift and only the in-after-out day
                // roll. The example above gives 240 + 300 = 540.
                TotalDurationMinutes = 0;
                lstWorkDurationTime = new List<DateTime>();
                attendanceRecord = objAttendanceLogs.PunchRecords;
                for (int i = 0; i < attendanceRecord.Split(',').Length; i++)
                {
                    if (attendanceRecord.Split(',')[i].ToString().Contains("out"))
                    {
                        for (int j = i; j >= 0; j--)
                        {
                            if (attendanceRecord.Split(',')[j].ToString().Contains("in"))
                            {
                                string path1 = attendanceRecord.Split(',')[j].ToString();
                                string path2 = attendanceRecord.Split(',')[i].ToString();
                                string AttTimeIn2 = path1.Substring(0, 5);
                                string AttTimeOut2 = path2.Substring(0, 5);
                                attendanceRecord = attendanceRecord.Remove(0, attendanceRecord.IndexOf(path1) + path1.Length);
                                attendanceRecord = attendanceRecord.Remove(0, attendanceRecord.IndexOf(path2) + path2.Length);
                                DateTime ActualPunchIn = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + AttTimeIn2);
                                DateTime ActualPunchOut = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + AttTimeOut2);
                                // Here an out earlier than its in is the only case moved to the
                                // next day.
                                if (ActualPunchIn > ActualPunchOut)
                                {
                                    ActualPunchOut = ActualPunchOut.AddDays(1);
                                }
                                lstWorkDurationTime.Add(ActualPunchIn);
                                lstWorkDurationTime.Add(ActualPunchOut);
                                i = 0; break;
                            }
                        }
                    }
                }
                for (int k = 1; k < lstWorkDurationTime.Count; k += 2)
                {
                    TotalDurationMinutes += CommonFunction.DateDiff(DateInterval.Minute, lstWorkDurationTime[k - 1], lstWorkDurationTime[k]);
                }
            }
            // With the "Shift Duration" formula, work duration becomes the total duration capped
            // at the planned shift minutes, whichever path produced the total. A 585-minute total
            // on a 540-minute shift gives 540.
            if (App_Category_WorkDurationFormula=="Shift Duration")
            {
                if (TotalDurationMinutes>ShiftDuration)
                {
                    WorkDurationMinutes = ShiftDuration;
                }
                else
                {
                    WorkDurationMinutes=TotalDurationMinutes;
                }
                

            }

            // For a shift ending the next day, an in time after the Break 1 begin moves that begin
            // forward a day. The class member itself is reassigned, so the deduction check below
            // reads the shifted value.
            if (App_Shift_IsEndOnNextDay && Convert.ToDateTime(objAttendanceLogs.InTimeDateTime) > App_Shift_Break1BeginTime)
            {
                App_Shift_Break1BeginTime = App_Shift_Break1BeginTime.AddDays(1);
            }

            // Breaks are deducted only on full-day shifts, and only when the in and out times
            // straddle the whole Break 1 window. Work of 540 with a 20-minute break floored to 30
            // becomes 510, a total of 585 becomes 565 using the unfloored 20, and the shift
            // minutes drop by 30.
            if (!App_Shift_IsPartialDay && App_Category_IsDeductBreakHourFromWorkDuration)
            {
                if (Convert.ToDateTime(objAttendanceLogs.InTimeDateTime) < App_Shift_Break1BeginTime && Convert.ToDateTime(objAttendanceLogs.OutTimeDateTime) > App_Shift_Break1EndTime)
                {
                    WorkDurationMinutes -= BreakDuration;
                    ShiftDuration -= BreakDuration;
                    TotalDurationMinutes -= BreakHourDurationTemp;
                }
            }

            // Math.Round uses banker's rounding by default, so 10.5 becomes 10 and 11.5 becomes
            // 12.
            objAttendanceLogs.WorkingHours = Convert.ToInt32(Math.Round(WorkDurationMinutes));
            objAttendanceLogs.TotalDuration = Convert.ToInt32(Math.Round(TotalDurationMinutes));

            // A positive value under one minute would round to 0, so it is stored as 1 instead.
            // Total duration gets the same treatment below.
            if (WorkDurationMinutes > 0)
            {
                if (WorkDurationMinutes < 1)
                {
                    objAttendanceLogs.WorkingHours = 1;
                }
            }

            if (TotalDurationMinutes > 0)
            {
                if (TotalDurationMinutes < 1)
                {
                    objAttendanceLogs.TotalDuration = 1;
                }
            }

            // Negative working minutes, which break deduction can produce, are stored as 0. Total
            // duration has no such floor.
            if (objAttendanceLogs.WorkingHours < 0)
            {
                objAttendanceLogs.WorkingHours = 0;
            }

            // Category grace times apply unless the shift has its own grace time, which then
            // replaces both.
            int GraceTimeForEarlyGoing = App_Category_GracetimeForEarlyGoing;
            int GraceTimeForLateComing = App_Category_GraceTimeForLateComing;

            if (App_Shift_IsGraceTimeApplicable)
            {
                GraceTimeForEarlyGoing = GraceTimeForLateComing = App_Shift_GraceTime;
            }

            // Values under the grace are cleared, but values equal to or above it are kept whole.
            // With 10 minutes of grace, 9 minutes late becomes 0 and 10 stays 10.
            if (LateAppearBy < GraceTimeForLateComing)
            {
                LateAppearBy = 0;
            }

            if (EarlyDepartureBy < GraceTimeForEarlyGoing)
            {
                EarlyDepartureBy = 0;
            }

            // With paired punches, a first DataView row not tagged "in" flags a missed in. With at
            // least two rows, a last row not tagged "out" flags a missed out.
            if (App_Category_IsConsiderFirstAndLastPunch == false)
            {
                if (objAttCalculationPunchDataView.Count > 0)
                {
                    if (objAttCalculationPunchDataView[0]["AttDirection"].ToString() != "in")
                    {
                        objAttendanceLogs.MissedInPunch = 1;
                    }
                }

                if (objAttCalculationPunchDataView.Count > 1)
                {
                    if (objAttCalculationPunchDataView[objAttCalculationPunchDataView.Count - 1]["AttDirection"].ToString() != "out")
                    {
                        objAttendanceLogs.MissedOutPunch = 1;
                    }
                }
            }
            else
            {
                // When only the first and last punch are used, a missed punch is flagged if the
                // PunchDirections text contains no "in" or no "out" at all.
                if (!objAttendanceLogs.PunchDirections.Contains("in"))
                {
                    objAttendanceLogs.MissedInPunch = 1;
                }

                if (!objAttendanceLogs.PunchDirections.Contains("out"))
                {
                    objAttendanceLogs.MissedOutPunch = 1;
                }
            }

            // On weekly-off or holiday days, this setting clears the late and early minutes after
            // grace.
            if (objAttendanceLogs.WeeklyOff == 1 || objAttendanceLogs.Holiday == 1)
            {
                if (App_Category_ExcludeLateEarlyOnWOHO)
                {
                    LateAppearBy = 0;
                    EarlyDepartureBy = 0;
                }
            }

            // Convert.ToInt32 of a double rounds to the nearest whole number, with halves going to
            // even.
            objAttendanceLogs.LateAppearBy = Convert.ToInt32(LateAppearBy);

            objAttendanceLogs.EarlyDepartureBy = Convert.ToInt32(EarlyDepartureBy);

            // Short-leave allowance: if late plus early minutes fit within it, both are cleared.
            // Above it, both stay in full. With 120 allowed, 40 + 60 clears both, while 70 + 60
            // keeps 70 and 60.
            if (objAttendanceLogs.IsOnShortLeave == 1)
            {
                if ((objAttendanceLogs.LateAppearBy + objAttendanceLogs.EarlyDepartureBy) <= App_Category_ShortLeaveDurationMins)
                {
                    objAttendanceLogs.LateAppearBy = 0;
                    objAttendanceLogs.EarlyDepartureBy = 0;
                }
            }

            if (objAttendanceLogs.AttCalculationPunch.Count > 0)
            {
                // Minutes from shift end to the last punch. A last punch at 18:25 against an 18:00
                // end gives 25, and leaving at 17:45 gives -15.
                ActualOTTime = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_EndTime, objAttendanceLogs.AttCalculationPunch[objAttendanceLogs.AttCalculationPunch.Count - 1]);
            }

            // Month and day of the attendance lock. When the lock day is later than the processing
            // day, the month steps back by one, which gives 0 in January.
            int MonthNumber = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Month; int DaytNumber = 1;

            if (App_MasterSettings_AttendanceLockOn > Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Day)
            {
                DaytNumber = App_MasterSettings_AttendanceLockOn; MonthNumber--;
            }
            else
            {
                DaytNumber = App_MasterSettings_AttendanceLockOn;
            }
            // Lateness can be offset by time worked past shift end. This requires the setting to
            // be on with a positive day limit, lateness on the day, time past shift end, and a
            // loaded history table.
            if (Convert.ToBoolean(App_Category_IsAdjustLateComWithEarly) && App_Category_AdjustLateComWithEarlyDays > 0 && objAttendanceLogs.LateAppearBy > 0 && ActualOTTime > 0 && Employee_AttendanceLogsDetailsForContinuousLate != null)
            {
                // Start of the window for counting earlier adjustments: the first of the month
                // containing the day before processing. Processing the 1st of a month therefore
                // looks back over the whole prior month.
                string StartDateCurrentMonth = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(-1).Year + "-" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(-1).Month + "-01";
                // On the first day of January, the window start is rebuilt from the lock month and
                // day. A lock day above 1 makes the month 0 here, so this happens only when the
                // lock day is 1 or less.
                if (Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("MM-dd") == "01-01" && MonthNumber != 0)
                {
                    StartDateCurrentMonth = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Year + "-" + MonthNumber + "-" + DaytNumber;
                }

                // Counts earlier days in the window that were already adjusted. The offset applies
                // only while that count is below the configured number of days.
                if (Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate>='" + StartDateCurrentMonth + "' and AttendanceDate<='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(-1).ToString("yyyy-MM-dd") + "' and LateComEarlygoingAdjustment>0", "AttendanceDate desc", DataViewRowState.CurrentRows).Length < App_Category_AdjustLateComWithEarlyDays)
                {
                    // Lateness is reduced by the time past shift end, never below 0. Arriving 20
                    // minutes late with 15 minutes past end leaves 5, and 10 late with 15 past end
                    // leaves 0. In both cases the full 15 is recorded as the adjustment.
                    if (objAttendanceLogs.LateAppearBy > ActualOTTime)
                    {
                        objAttendanceLogs.LateAppearBy = Convert.ToInt32(objAttendanceLogs.LateAppearBy - ActualOTTime);
                    }
                    else
                    {
                        objAttendanceLogs.LateAppearBy = 0;
                    }

                    objAttendanceLogs.LateComEarlygoingAdjustment = Convert.ToInt32(ActualOTTime);
                }
            }

            #endregion Work Duration and Total Duration

            try
            {
                // Any exception from the out-duration calculation is discarded, so the overtime
                // steps still run.
                CalculateTotalOutDuration(objAttendanceLogs);
            }
            catch (Exception)
            {
            }
          
            #region Over Time

            // Formula names are matched exactly as text, including the leading space in " OT Not
            // Applicable". A name matching no case leaves OverTime as it was on the object.
            switch (App_Category_OTFormula)
            {
                case " OT Not Applicable":
                    objAttendanceLogs.OverTime = 0;
                    objAttendanceLogs.OverTime1 = 0;
                    objAttendanceLogs.OverTime2 = 0;
                    objAttendanceLogs.OverTime3 = 0;
                    break;
                case "Out Punch - Shift End Time":
                    // Needs at least two punch rows. Overtime is the last logged punch minus the
                    // minute-precision shift end, kept only when positive.
                    if (objAttCalculationPunchDataView.Count > 1)
                    {
                        double OutPunchOverTime = CommonFunction.DateDiff(DateInterval.Minute, ShiftEndTime, objAttCalculationPunchDataView[objAttCalculationPunchDataView.Count - 1]["LogDate"].ToString());
                        if (OutPunchOverTime > 0)
                        {
                            objAttendanceLogs.OverTime = Convert.ToInt32(OutPunchOverTime);
                        }
                        // A day with no working minutes gets no overtime from this formula.
                        if (objAttendanceLogs.WorkingHours == 0)
                        {
                            objAttendanceLogs.OverTime = 0;
                            objAttendanceLogs.OverTime1 = 0;
                            objAttendanceLogs.OverTime2 = 0;
                            objAttendanceLogs.OverTime3 = 0;

                        }
                        // With paired punches, the last entry tagged out in PunchRecords is used
                        // instead. ProcessAttDate is joined to the time text without reformatting,
                        // and a result of 0 or less leaves the earlier value.
                        if (!App_Category_IsConsiderFirstAndLastPunch)
                        {
                            foreach (string CheckOut in Enumerable.Reverse(objAttendanceLogs.PunchRecords.Split(',')).ToArray())
                            {
                                if (CheckOut.Contains("out"))
                                {
                                    string AttTimeOut2 = CheckOut.Replace("(out)", "");
                                    string ActualPunchOut = objAttendanceLogs.ProcessAttDate + " " + AttTimeOut2;

                                    OutPunchOverTime = CommonFunction.DateDiff(DateInterval.Minute, ShiftEndTime, ActualPunchOut);
                                    if (OutPunchOverTime > 0)
                                    {
                                        objAttendanceLogs.OverTime = Convert.ToInt32(OutPunchOverTime);
                                    }

                                    break;
                                }
                            }
                        }
                    }
                    break;
                case "Total Duration - Shift Hours":
                    // Total duration minus planned shift minutes, which can be negative. The
                    // minimum-overtime check below clears a negative result whenever that minimum
                    // is zero or more.
                    objAttendanceLogs.OverTime = Convert.ToInt32(TotalDurationMinutes) - ShiftDuration;
                    break;
                case "Early Coming + Late Going":
                    // With paired punches, early coming is the part of each in/out pair before
                    // shift begin, and late going is the part after shift end. Each out is paired
                    // with its nearest preceding in, and nothing is removed from the text.
                    if (!App_Category_IsConsiderFirstAndLastPunch && objAttCalculationPunchDataView.Count > 1)
                    {
                        double early = 0; double latest = 0;

                        List<DateTime> lstEarly = new List<DateTime>();
                        List<DateTime> lstEarlygoing = new List<DateTime>();
                        for (int i = 0; i < objAttendanceLogs.PunchRecords.Split(',').Length; i++)
                        {
                            if (objAttendanceLogs.PunchRecords.Split(',')[i].ToString().Contains("out"))
                            {
                                for (int j = i; j >= 0; j--)
                                {
                                    if (objAttendanceLogs.PunchRecords.Split(',')[j].ToString().Contains("in"))
                                    {
                                        string path1 = objAttendanceLogs.PunchRecords.Split(',')[j].ToString().Replace("(in)", "").Replace("(out)", "");
                                        string path2 = objAttendanceLogs.PunchRecords.Split(',')[i].ToString().Replace("(in)", "").Replace("(out)", "");
                                        DateTime ActualPunchIn = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + path1);
                                        DateTime ActualPunchOut = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + path2);
                                        // The out is capped at shift begin. A pair whose in is
                                        // after shift begin adds nothing.
                                        if (ActualPunchOut > App_Shift_BeginTime)
                                        {
                                            ActualPunchOut = App_Shift_BeginTime;
                                        }
                                        if (ActualPunchIn > App_Shift_BeginTime) { break; }

                                        lstEarly.Add(ActualPunchIn);
                                        lstEarly.Add(ActualPunchOut);
                                        break;
                                    }
                                }
                            }
                        }

                        for (int k = 1; k < lstEarly.Count; k += 2)
                        {
                            early += CommonFunction.DateDiff(DateInterval.Minute, lstEarly[k - 1], lstEarly[k]);
                        }

                        for (int i = 0; i < objAttendanceLogs.PunchRecords.Split(',').Length; i++)
                        {
                            if (objAttendanceLogs.PunchRecords.Split(',')[i].ToString().Contains("out"))
                            {
                                for (int j = i; j >= 0; j--)
                                {
                                    if (objAttendanceLogs.PunchRecords.Split(',')[j].ToString().Contains("in"))
                                    {
                                        string path1 = objAttendanceLogs.PunchRecords.Split(',')[j].ToString().Replace("(in)", "").Replace("(out)", "");
                                        string path2 = objAttendanceLogs.PunchRecords.Split(',')[i].ToString().Replace("(in)", "").Replace("(out)", "");
                                        DateTime ActualPunchIn = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + path1);
                                        DateTime ActualPunchOut = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + path2);
                                        // A pair crossing shift end counts from the end, and a
                                        // pair lying wholly at or after the end counts in full.
                                        // Any other pair with a time before the end adds nothing.
                                        if (ActualPunchIn < App_Shift_EndTime && ActualPunchOut > App_Shift_EndTime)
                                        {
                                            ActualPunchIn = App_Shift_EndTime;
                                        }
                                        else if (ActualPunchIn < App_Shift_EndTime || ActualPunchOut < App_Shift_EndTime)
                                        {
                                            break;
                                        }
                                        lstEarlygoing.Add(ActualPunchIn);
                                        lstEarlygoing.Add(ActualPunchOut);
                                        break;
                                    }
                                }
                            }
                        }

                        for (int k = 1; k < lstEarlygoing.Count; k += 2)
                        {
                            latest += CommonFunction.DateDiff(DateInterval.Minute, lstEarlygoing[k - 1], lstEarlygoing[k]);
                        }

                        if (early < 0)
                        {
                            early = 0;
                        }
                        if (latest < 0)
                        {
                            latest = 0;
                        }

                        // Punches at 08:00(in), 12:00(out), 13:00(in), 19:30(out) on a 09:00–18:00
                        // shift give 60 early and 90 late, so 150.
                        int totalOT = Convert.ToInt32(early + latest);

                        if (totalOT > 0)
                        {
                            objAttendanceLogs.OverTime = totalOT;
                        }
                    }
                    else
                    {
                        // Otherwise, early coming is shift begin minus the first row and late
                        // going is the last row minus shift end, each floored at 0.
                        if (objAttCalculationPunchDataView.Count > 1)
                        {
                            double early = CommonFunction.DateDiff(DateInterval.Minute, objAttCalculationPunchDataView[0]["LogDate"].ToString(), ShiftBeginTime);
                            double latest = CommonFunction.DateDiff(DateInterval.Minute, ShiftEndTime, objAttCalculationPunchDataView[objAttCalculationPunchDataView.Count - 1]["LogDate"].ToString());
                            if (early < 0)
                            {
                                early = 0;
                            }
                            if (latest < 0)
                            {
                                latest = 0;
                            }

                            int totalOT = Convert.ToInt32(early + latest);

                            // When both the first and last rows fall before shift begin, the whole
                            // span between them becomes the overtime. Rows at 05:00 and 08:00
                            // before a 09:00 begin give 180 instead of 240.
                            if (Convert.ToDateTime(objAttCalculationPunchDataView[0]["LogDate"]) < Convert.ToDateTime(ShiftBeginTime) && (Convert.ToDateTime(objAttCalculationPunchDataView[objAttCalculationPunchDataView.Count - 1]["LogDate"]) < Convert.ToDateTime(ShiftBeginTime)))
                            {
                                totalOT = (short)CommonFunction.DateDiff(DateInterval.Minute, objAttCalculationPunchDataView[0]["LogDate"].ToString(), objAttCalculationPunchDataView[objAttCalculationPunchDataView.Count - 1]["LogDate"].ToString());
                            }

                            if (totalOT > 0)
                            {
                                objAttendanceLogs.OverTime = totalOT;
                            }
                        }
                    }

                    break;
            }

            // OverTimeE keeps the overtime as the formula produced it, before the minimum, caps,
            // rounding and approval change OverTime. The approval-mode rounding and the production
            // incentive read it.
            objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTime;

            // Overtime below the category minimum is cleared entirely, not reduced to the minimum.
            if (objAttendanceLogs.OverTime < App_Category_MinOT)
            {
                objAttendanceLogs.OverTime = 0;
            }

            // When enabled, the weekly-off/holiday maximum caps overtime on those days. On other
            // days the general maximum caps it.
            if (objAttendanceLogs.WeeklyOff == 1 || objAttendanceLogs.Holiday == 1)
            {
                if (App_Category_IsWeeklyOff_HO_MaxOT)
                {
                    if (objAttendanceLogs.OverTime > App_Category_Weekly_HO_OffMaxOT)
                    {
                        objAttendanceLogs.OverTime = App_Category_Weekly_HO_OffMaxOT;
                    }
                }
                else
                {
                    if (App_Category_IsMaxOT
                         && objAttendanceLogs.OverTime > App_Category_MaxOT)
                    {
                        if (objAttendanceLogs.WeeklyOff != 1
                            && objAttendanceLogs.Holiday != 1)
                        {
                            objAttendanceLogs.OverTime = App_Category_MaxOT;
                        }
                    }
                }
            }
            else
            {
                if (App_Category_IsMaxOT
                          && objAttendanceLogs.OverTime > App_Category_MaxOT)
                {
                    if (objAttendanceLogs.WeeklyOff != 1
                        && objAttendanceLogs.Holiday != 1)
                    {
                        objAttendanceLogs.OverTime = App_Category_MaxOT;
                    }
                }
            }

            #region Round OT to Nearest Hour

            // Rounding to the nearest hour: remainders under 30 minutes round down and 30 or more
            // round up, so 75 becomes 60 and 100 becomes 120. When approval is required, OverTime
            // is left alone and OverTimeE is rounded instead.
            if (App_Category_IsRoundOTtoNearestHour)
            {
                if (objAttendanceLogs.OverTime > 0)
                {
                    if (!App_Category_IsOTApprovalRequired)
                    {
                        int OverTimeHours = objAttendanceLogs.OverTime / 60;
                        int OverTimeMinutes = objAttendanceLogs.OverTime % 60;

                        if (OverTimeMinutes > 0)
                        {
                            if (OverTimeMinutes < 30)
                            {
                                objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - OverTimeMinutes;
                            }
                            else
                            {
                                objAttendanceLogs.OverTime = objAttendanceLogs.OverTime + (60 - OverTimeMinutes);
                            }
                        }
                    }
                }

                if (App_Category_IsOTApprovalRequired)
                {
                    if (objAttendanceLogs.OverTimeE > 0)
                    {
                        int OverTimeHours = objAttendanceLogs.OverTimeE / 60;
                        int OverTimeMinutes = objAttendanceLogs.OverTimeE % 60;

                        if (OverTimeMinutes > 0)
                        {
                            if (OverTimeMinutes < 30)
                            {
                                objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE - OverTimeMinutes;
                            }
                            else
                            {
                                objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE + (60 - OverTimeMinutes);
                            }
                        }
                    }
                }
            }

            // With IsRoundOTtoNearest set and no 15- or 30-minute step, overtime is rounded to
            // the whole hour here. Examples: 85 becomes 60 and 95 becomes 120.
            if (App_Category_IsRoundOTtoNearest && App_Category_RoundOTtoNearestMins != 15 && App_Category_RoundOTtoNearestMins != 30)
            {
                if (objAttendanceLogs.OverTime > 0)
                {
                    if (!App_Category_IsOTApprovalRequired)
                    {
                        int OverTimeHours = objAttendanceLogs.OverTime / 60;
                        int OverTimeMinutes = objAttendanceLogs.OverTime % 60;

                        if (OverTimeMinutes > 0)
                        {
                            if (OverTimeMinutes < 30)
                            {
                                objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - OverTimeMinutes;
                            }
                            else
                            {
                                objAttendanceLogs.OverTime = objAttendanceLogs.OverTime + (60 - OverTimeMinutes);
                            }
                        }
                    }
                }
            }

            #endregion Round OT to Nearest Hour

            #region Round Down OT to Nearest Hour

            // Rounding down to the half hour: remainders under 30 drop to the whole hour, and 31
            // to 59 become the hour plus 30. An exact 30 is unchanged, so 75 becomes 60 and 100
            // becomes 90.
            if (App_Category_IsRoundDownOTtoNearestHour)
            {
                if (objAttendanceLogs.OverTime > 0)
                {
                    if (!App_Category_IsOTApprovalRequired)
                    {
                        int OverTimeHours = objAttendanceLogs.OverTime / 60;
                        int OverTimeMinutes = objAttendanceLogs.OverTime % 60;

                        if (OverTimeMinutes > 0)
                        {
                            if (OverTimeMinutes < 30)
                            {
                                objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - OverTimeMinutes;
                            }
                            else if (OverTimeMinutes > 30 && OverTimeMinutes < 60)
                            {
                                objAttendanceLogs.OverTime = (OverTimeHours * 60) + 30;
                            }
                        }
                    }
                }

                // When approval is required, the same half-hour rounding is applied to OverTimeE.
                if (App_Category_IsOTApprovalRequired)
                {
                    if (objAttendanceLogs.OverTimeE > 0)
                    {
                        int OverTimeHours = objAttendanceLogs.OverTimeE / 60;
                        int OverTimeMinutes = objAttendanceLogs.OverTimeE % 60;

                        if (OverTimeMinutes > 0)
                        {
                            if (OverTimeMinutes < 30)
                            {
                                objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE - OverTimeMinutes;
                            }
                            else if (OverTimeMinutes > 30 && OverTimeMinutes < 60)
                            {
                                objAttendanceLogs.OverTimeE = (OverTimeHours * 60) + 30;
                            }
                        }
                    }
                }
            }

            #endregion Round Down OT to Nearest Hour

            #region Round OT to Nearest Minutes

            // This runs with the same flag after the hour rounding above, which is skipped for a
            // 15- or 30-minute step, so that step is applied to the unrounded overtime here.
            if (App_Category_IsRoundOTtoNearest)
            {
                if (objAttendanceLogs.OverTime > 0)
                {
                    // This step changes only OverTime. OverTimeE is not rounded here even when
                    // approval is required.
                    if (!App_Category_IsOTApprovalRequired)
                    {
                        // 15-minute step: remainders 1 to 7 round down, 9 to 14 become the quarter
                        // plus 8, and exactly 8 stays. So 52 becomes 45 and 55 becomes 53.
                        if (App_Category_RoundOTtoNearestMins == 15)
                        {
                            int OverTimeHours = objAttendanceLogs.OverTime / 15;
                            int OverTimeMinutes = objAttendanceLogs.OverTime % 15;

                            if (OverTimeMinutes > 0)
                            {
                                if (OverTimeMinutes < 8)
                                {
                                    objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - OverTimeMinutes;
                                }
                                else if (OverTimeMinutes > 8 && OverTimeMinutes < 15)
                                {
                                    objAttendanceLogs.OverTime = (OverTimeHours * 15) + 8;
                                }
                            }

                        }
                        // 30-minute step: remainders under 15 round down, 16 to 29 become the half
                        // hour plus 15, and exactly 15 stays. So 40 becomes 30 and 50 becomes 45.
                        if (App_Category_RoundOTtoNearestMins == 30)
                        {
                            int OverTimeHours = objAttendanceLogs.OverTime / 30;
                            int OverTimeMinutes = objAttendanceLogs.OverTime % 30;

                            if (OverTimeMinutes > 0)
                            {
                                if (OverTimeMinutes < 15)
                                {
                                    objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - OverTimeMinutes;
                                }
                                else if (OverTimeMinutes > 15 && OverTimeMinutes < 30)
                                {
                                    objAttendanceLogs.OverTime = (OverTimeHours * 30) + 15;
                                }
                            }
                        }
                    }
                }
            }

            #endregion Round OT to Nearest Minutes

            // With this formula, total duration is rebuilt as the rounded, capped overtime plus
            // working minutes.
            if (App_Category_TotalDurationFormula == "WorkDuration+OT")
            {
                TotalDurationMinutes = Convert.ToInt32(objAttendanceLogs.OverTime) + Convert.ToInt32(objAttendanceLogs.WorkingHours);
                objAttendanceLogs.TotalDuration = Convert.ToInt32(Math.Round(TotalDurationMinutes));
            }

            // On restricted-holiday, holiday or weekly-off days with work, the day's whole total
            // duration is moved into overtime and working minutes are set to 0.
            if (App_Category_ConsiderWP_HPInOT && objAttendanceLogs.WorkingHours > 0)
            {
                if (Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) || Convert.ToBoolean(objAttendanceLogs.Holiday) || Convert.ToBoolean(objAttendanceLogs.WeeklyOff))
                {
                    objAttendanceLogs.WorkingHours = 0;
                    // Uses TotalDurationMinutes as it stands here, which already includes overtime
                    // when the WorkDuration+OT formula rebuilt it above.
                    objAttendanceLogs.OverTime = Convert.ToInt32(TotalDurationMinutes);
                    objAttendanceLogs.OverTimeE = Convert.ToInt32(TotalDurationMinutes);
                    // When set, the floored break minutes are also subtracted from both overtime
                    // figures.
                    if (App_Category_IsDeductBreakDuInOTWOHP)
                    {
                        objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - BreakDuration;
                        objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE - BreakDuration;
                    }

                    #region Round Down OT to Nearest Hour

                    // Rounding, minimum and caps are applied again to this new overtime in order:
                    // half-hour down, nearest hour, the nearest setting, the minimum, then the
                    // caps.
                    if (App_Category_IsRoundDownOTtoNearestHour)
                    {
                        if (objAttendanceLogs.OverTime > 0)
                        {
                            if (!App_Category_IsOTApprovalRequired)
                            {
                                int OverTimeHours = objAttendanceLogs.OverTime / 60;
                                int OverTimeMinutes = objAttendanceLogs.OverTime % 60;

                                if (OverTimeMinutes > 0)
                                {
                                    if (OverTimeMinutes < 30)
                                    {
                                        objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - OverTimeMinutes;
                                    }
                                    else if (OverTimeMinutes > 30 && OverTimeMinutes < 60)
                                    {
                                        objAttendanceLogs.OverTime = (OverTimeHours * 60) + 30;
                                    }
                                }
                            }
                        }

                        if (App_Category_IsOTApprovalRequired)
                        {
                            if (objAttendanceLogs.OverTimeE > 0)
                            {
                                int OverTimeHours = objAttendanceLogs.OverTimeE / 60;
                                int OverTimeMinutes = objAttendanceLogs.OverTimeE % 60;

                                if (OverTimeMinutes > 0)
                                {
                                    if (OverTimeMinutes < 30)
                                    {
                                        objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE - OverTimeMinutes;
                                    }
                                    else if (OverTimeMinutes > 30 && OverTimeMinutes < 60)
                                    {
                                        objAttendanceLogs.OverTimeE = (OverTimeHours * 60) + 30;
                                    }
                                }
                            }
                        }
                    }

                    #endregion Round Down OT to Nearest Hour

                    if (App_Category_IsRoundOTtoNearestHour)
                    {
                        if (objAttendanceLogs.OverTime > 0)
                        {
                            if (!App_Category_IsOTApprovalRequired)
                            {
                                int OverTimeHours = objAttendanceLogs.OverTime / 60;
                                int OverTimeMinutes = objAttendanceLogs.OverTime % 60;

                                if (OverTimeMinutes > 0)
                                {
                                    if (OverTimeMinutes < 30)
                                    {
                                        objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - OverTimeMinutes;
                                    }
                                    else
                                    {
                                        objAttendanceLogs.OverTime = objAttendanceLogs.OverTime + (60 - OverTimeMinutes);
                                    }
                                }
                            }
                        }

                        if (App_Category_IsOTApprovalRequired)
                        {
                            if (objAttendanceLogs.OverTimeE > 0)
                            {
                                int OverTimeHours = objAttendanceLogs.OverTimeE / 60;
                                int OverTimeMinutes = objAttendanceLogs.OverTimeE % 60;

                                if (OverTimeMinutes > 0)
                                {
                                    if (OverTimeMinutes < 30)
                                    {
                                        objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE - OverTimeMinutes;
                                    }
                                    else
                                    {
                                        objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE + (60 - OverTimeMinutes);
                                    }
                                }
                            }
                        }
                    }

                    // Under the nearest-minutes setting, this pass rounds to the whole hour
                    // whatever step is configured.
                    if (App_Category_IsRoundOTtoNearest)
                    {
                        if (objAttendanceLogs.OverTime > 0)
                        {
                            if (!App_Category_IsOTApprovalRequired)
                            {
                                int OverTimeHours = objAttendanceLogs.OverTime / 60;
                                int OverTimeMinutes = objAttendanceLogs.OverTime % 60;

                                if (OverTimeMinutes > 0)
                                {
                                    if (OverTimeMinutes < 30)
                                    {
                                        objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - OverTimeMinutes;
                                    }
                                    else
                                    {
                                        objAttendanceLogs.OverTime = objAttendanceLogs.OverTime + (60 - OverTimeMinutes);
                                    }
                                }
                            }
                        }
                    }

                    // The minimum is checked again, so rounding cannot leave overtime below it.
                    if (objAttendanceLogs.OverTime < App_Category_MinOT)
                    {
                        objAttendanceLogs.OverTime = 0;
                    }


                    if (objAttendanceLogs.WeeklyOff == 1 || objAttendanceLogs.Holiday == 1)
                    {
                        if (App_Category_IsWeeklyOff_HO_MaxOT)
                        {
                            if (objAttendanceLogs.OverTime > App_Category_Weekly_HO_OffMaxOT)
                            {
                                objAttendanceLogs.OverTime = App_Category_Weekly_HO_OffMaxOT;
                            }
                        }
                        else
                        {
                            if (App_Category_IsMaxOT
                                 && objAttendanceLogs.OverTime > App_Category_MaxOT)
                            {
                                if (objAttendanceLogs.WeeklyOff != 1
                                    && objAttendanceLogs.Holiday != 1)
                                {
                                    objAttendanceLogs.OverTime = App_Category_MaxOT;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (App_Category_IsMaxOT
                                  && objAttendanceLogs.OverTime > App_Category_MaxOT)
                        {
                            if (objAttendanceLogs.WeeklyOff != 1
                                && objAttendanceLogs.Holiday != 1)
                            {
                                objAttendanceLogs.OverTime = App_Category_MaxOT;
                            }
                        }
                    }
                }
            }

            #region Compensatory Off

            // Comp-off applies on weekly-off, holiday or restricted-holiday days with working
            // minutes. The no-comp-off threshold is checked first. Otherwise, totals at or above
            // the half-comp-off threshold earn 1 and totals below it earn 0.5. With that threshold
            // at 240, a 300-minute total earns 1 and 200 earns 0.5.
            if (objAttendanceLogs.WeeklyOff == 1 || objAttendanceLogs.Holiday == 1 || objAttendanceLogs.IsOnRestrictedHoliday == 1)
            {
                // When the block above moved the day's work into overtime, working minutes are 0
                // here and no comp-off is set.
                if (objAttendanceLogs.WorkingHours > 0)
                {
                    if (App_Category_IsCalculateNoCompOff || App_Category_IsCalculateHalfCompOff)
                    {
                        // Diagnostic messages recording the flags and totals behind the comp-off
                        // decision.
                        Message("objAttendanceLogs.WeeklyOff=" + (objAttendanceLogs.WeeklyOff) + " and EmployeeId=" + objAttendanceLogs.EmployeeId);
                        Message("half compoff App_Category_IsCalculateHalfCompOff=" + App_Category_IsCalculateHalfCompOff.ToString() + " and objAttendanceLogs.TotalDuration=" + objAttendanceLogs.TotalDuration + " and App_Category_CalculateHalfCompOffMins=" + App_Category_CalculateHalfCompOffMins.ToString() + "");
                        if (App_Category_IsCalculateNoCompOff && objAttendanceLogs.TotalDuration <= App_Category_CalculateNoCompOffMins)
                        {
                            objAttendanceLogs.CompOff = 0;
                        }
                        else if (App_Category_IsCalculateHalfCompOff && objAttendanceLogs.TotalDuration >= App_Category_CalculateHalfCompOffMins)
                        {
                            Message("half compoff App_Category_IsCalculateHalfCompOff=" + App_Category_IsCalculateHalfCompOff.ToString() + " and objAttendanceLogs.TotalDuration=" + objAttendanceLogs.TotalDuration + " and App_Category_CalculateHalfCompOffMins=" + App_Category_CalculateHalfCompOffMins.ToString() + "");
                            objAttendanceLogs.CompOff = 1;
                        }
                        else if (App_Category_IsCalculateHalfCompOff && objAttendanceLogs.TotalDuration < App_Category_CalculateHalfCompOffMins)
                        {
                            Message("half compoff App_Category_IsCalculateHalfCompOff=" + App_Category_IsCalculateHalfCompOff.ToString() + " and objAttendanceLogs.TotalDuration=" + objAttendanceLogs.TotalDuration + " and App_Category_CalculateHalfCompOffMins=" + App_Category_CalculateHalfCompOffMins.ToString() + "");
                            objAttendanceLogs.CompOff = 0.5;
                        }
                    }
                }
            }

            #endregion Compensatory Off

            #region OT Approval

            // When approval is required, the computed overtime is discarded. Only an approved
            // value from EmployeeOTApproved for this employee and date is used, and a lookup
            // result of 0 or less clears every overtime bucket.
            if (App_Category_IsOTApprovalRequired)
            {
                objAttendanceLogs.OverTime = 0;
                string strQueryOTComOffApproval = "Select top 1 OverTime from EmployeeOTApproved where AttendanceDate=#" + objAttendanceLogs.ProcessAttDate + "# and EmployeeId=" + objAttendanceLogs.EmployeeId + " and IsApproved=1";

                // Oracle has no TOP clause, so the row limit uses ROWNUM there.
                if (DatabaseType == "Oracle")
                {
                    strQueryOTComOffApproval = "Select OverTime from EmployeeOTApproved where AttendanceDate=#" + objAttendanceLogs.ProcessAttDate + "# and EmployeeId=" + objAttendanceLogs.EmployeeId + " and IsApproved=1 and ROWNUM <= 1";
                }

                int OTTemp = eTime_ExecuteScalarInt(strQueryOTComOffApproval, "");

                if (OTTemp > 0)
                {
                    objAttendanceLogs.OverTime = OTTemp;
                }
                else
                {
                    objAttendanceLogs.OverTime = 0;
                    objAttendanceLogs.OverTime1 = 0;
                    objAttendanceLogs.OverTime2 = 0;
                    objAttendanceLogs.OverTime3 = 0;
                }
            }
            

            if (objAttendanceLogs.OverTime > 0)
            {
                // Overtime goes into one bucket: weekly off to OverTime1, holiday to OverTime3,
                // any other day to OverTime2. Weekly off is tested first, so a day flagged as both
                // goes to OverTime1.
                if (objAttendanceLogs.WeeklyOff == 1)
                {
                    objAttendanceLogs.OverTime1 = objAttendanceLogs.OverTime;
                    objAttendanceLogs.OverTime2 = 0;
                    objAttendanceLogs.OverTime3 = 0;
                }
                else if (objAttendanceLogs.Holiday == 1)
                {
                    objAttendanceLogs.OverTime3 = objAttendanceLogs.OverTime;
                    objAttendanceLogs.OverTime2 = 0;
                    objAttendanceLogs.OverTime1 = 0;
                }
                else
                {
                    objAttendanceLogs.OverTime2 = objAttendanceLogs.OverTime;
                    objAttendanceLogs.OverTime1 = 0;
                    objAttendanceLogs.OverTime3 = 0;
                }

                // With a production incentive maximum set, the incentive is the formula overtime
                // minus the final overtime, which is what the minimum, caps, rounding and approval
                // removed or added.
                if (App_Category_MaxProductionIncentive > 0)
                {
                    objAttendanceLogs.ProductionIncentive = objAttendanceLogs.OverTimeE - objAttendanceLogs.OverTime;
                }
            }
            // On a normal working day, overtime also decides comp-off. At or under the no-comp-off
            // minutes it earns 0, at or under the half minutes it earns 0.5, and above that it
            // earns 1. With limits of 60 and 120, 45 minutes earns 0, 100 earns 0.5 and 150 earns
            // 1.
            if (objAttendanceLogs.OverTime > 0 && objAttendanceLogs.WeeklyOff==0 && objAttendanceLogs.Holiday==0)
            {
                if (App_Category_IsCalNoCompOffNormalOT)
                {
                    if (objAttendanceLogs.OverTime <= App_Category_CalNoCompOffNormalOTMins)
                    {
                        
                        objAttendanceLogs.CompOff = 0;
                        // Returning here ends the method. This is its last block, so no later step
                        // is skipped.
                        return;
                    }
                }
                 if (App_Category_IsCalHalfCompOffNormalOT)
                {
                    if (objAttendanceLogs.OverTime <= App_Category_CalHalfCompOffNormalOTMins)
                    {
                        
                        objAttendanceLogs.CompOff = .50;
                        return;
                    }
                    else if (objAttendanceLogs.OverTime > App_Category_CalHalfCompOffNormalOTMins)
                    {
                        
                        objAttendanceLogs.CompOff = 1;
                    }
                }
              
            }
            #endregion OT Approval

            #endregion Over Time
        }
        #endregion
    }


}
