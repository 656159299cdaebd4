/*
 * Works out one employee's attendance for one day under a flexible shift, starting from the raw
 * punches held in the shared table objAttCalculationPunchForFlexishift and writing every result
 * into the ProcessAttLogs object it is given. It first resets the in and out fields. If the
 * previous day's flexi shift ends on the next day, it narrows the punches to that carried-over
 * window. It then drops device 1 and 3 punches and punches too close together, and gives
 * alternating in/out directions to alternate-direction devices and device 5. Worked minutes come
 * either from the first-to-last span or from paired in/out entries parsed back out of
 * PunchRecords, and the single-punch policy, early departure, rounded overtime, break deduction,
 * comp-off and the approved-overtime lookup follow. The method reads many App_* settings and the
 * master tables, which must already be loaded for the employee and day, and it replaces the shared
 * punch table with its filtered copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Resources;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, IDisposable
    {
        /// <summary>
        /// Does nothing unless fixed shifts are off and either the category carries a flexi shift
        /// id or the shift schedule type is "Flexible"; in every other case the attendance object
        /// is left exactly as it came in.
        /// </summary>
        private void CalculationforFlexiShift(ralroNor.ClassObj.ProcessAttLogs objAttendanceLogs)
        {
            if (App_MasterSettings_IsFixedShift == false)
            {
                if (App_Category_FlexiShiftId > 0 || App_Shift_ShiftScheduleType == "Flexible")
                {
                    #region Initilization
                    // Cleared here and rebuilt later from the filtered punch rows, so nothing from
                    // an earlier pass over this object stays in the report string.
                    objAttendanceLogs.ReportPunchRecords = "";
                    // Worked minutes for the day; it stays 0 when no usable punches remain, and
                    // that zero then turns off early-departure and overtime below.
                    double iminutes = 0;

                    // These App_Shift values are shared class fields, so they are put back to
                    // midnight of the process date on every call.
                    App_Shift_IsMarkHalfDayTime = false; App_Shift_IsMarkHalfEarlyBy = false;
                    App_Shift_MarkHalfDayTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 00:00");
                    App_Shift_MarkQuarterDayTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 00:00");
                    App_Shift_MarkThreeQuarterDayTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 00:00");


                    #region ReSetting
                    // The placeholders "00:00", the 1900-01-01 date and device id 3 (marked
                    // "Unknown" further down) are what stays in the output when no in or out punch
                    // is found.
                    objAttendanceLogs.PunchInTime = "00:00";
                    objAttendanceLogs.InTimeDateTime = "1900-01-01 00:00:00";
                    objAttendanceLogs.InTimeTemptature = "";
                    objAttendanceLogs.PunchInDeviceId = 3;

                    objAttendanceLogs.PunchOutTime = "00:00";
                    objAttendanceLogs.OutTimeTemptature = "";
                    objAttendanceLogs.OutTimeDateTime = "1900-01-01 00:00:00";
                    objAttendanceLogs.PunchOutDeviceId = 3;

                    #endregion ReSetting
                    #endregion Initilization

                    #region Night Shift
                    // The night-shift narrowing is tried only when there are punches at all; an
                    // empty or null table skips straight to the single-punch and shift-detail
                    // steps with iminutes at 0.
                    if (objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count > 0)
                    {
                        // Finds the previous day's attendance row for the same employee; with no
                        // such row the punches are used unfiltered.
                        DataRow drShiftDetails = Employee_AttendanceLogsDetails.Select("AttendanceDate='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(-1).ToString("yyyy-MM-dd") + "' and EmployeeId=" + objAttendanceLogs.EmployeeId).FirstOrDefault();
                        if (drShiftDetails != null)
                        {
                            DataRow drFlexShift = Master_FlexibleShiftDetails.Select("ShiftId=" + drShiftDetails["ShiftId"]?.ToString()).FirstOrDefault();
                            // A DBNull in IsFlexiShiftEndNextDay counts as false, so only a shift
                            // explicitly flagged as ending the next day narrows the punches.
                            if (drFlexShift != null && drFlexShift["IsFlexiShiftEndNextDay"] != DBNull.Value && Convert.ToBoolean(drFlexShift["IsFlexiShiftEndNextDay"]))
                            {
                                DateTime nightShiftOuttimeDateTime = Convert.ToDateTime(drShiftDetails["OuttimeDatetime"]);

                                // A year of 1900 is the no-out-punch sentinel for the previous
                                // day; the window then starts at 00:01 of the process date, so a
                                // punch at exactly 00:00 is excluded by the strict greater-than
                                // below.
                                if (nightShiftOuttimeDateTime.Year == 1900)
                                {
                                    nightShiftOuttimeDateTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 00:01");
                                }

                                // Keeps punches strictly after the previous out time and up to
                                // FlexiShiftNextDayEndTime on the day after the process date.
                                // Example: previous out 06:10 on day D and end time 09:00 gives
                                // LogDate > D 06:10 and LogDate <= D+1 09:00.
                                string strPunching = "LogDate>'" + nightShiftOuttimeDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <= '" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drFlexShift["FlexiShiftNextDayEndTime"]?.ToString()).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss") + "'";

                                DataRow[] dr = objAttCalculationPunchForFlexishift.Select(strPunching, "LogDate asc", DataViewRowState.CurrentRows);
                                if (dr.Length > 0)
                                {
                                    // From here on the shared table holds only the window's
                                    // punches, in ascending LogDate order.
                                    objAttCalculationPunchForFlexishift = dr.CopyToDataTable();
                                }
                                else
                                {
                                    // With no punch in the window the method returns at once:
                                    // in/out fields keep the reset placeholders, and working
                                    // hours, overtime and comp-off are not touched.
                                    objAttCalculationPunchForFlexishift = new DataTable();
                                    return;
                                }
                            }
                        }

                    #endregion Night Shift

                        #region Sort by date
                        // Clone copies only the schema, so if every punch came from device 1 or 3,
                        // dt stays an empty table with the right columns and the later steps see
                        // zero rows.
                        DataTable dt = objAttCalculationPunchForFlexishift.Clone();
                        // Punches from devices 1 and 3 are left out of the calculation altogether.
                        DataRow[] drPunching = objAttCalculationPunchForFlexishift.Select("DeviceId not in(1,3)", "LogDate asc", DataViewRowState.CurrentRows);
                        if (drPunching != null && drPunching.Length > 0)
                        {
                            dt = drPunching.CopyToDataTable();
                            DataView dv = new DataView(dt);

                            // Each punch is compared with the last kept one; when the gap in
                            // minutes from CommonFunction.DateDiff is no more than
                            // MinDiffBetweenTwoPunch, the punch is deleted unless it came from
                            // device 5. Stepping i back after a delete makes the next row face the
                            // same kept punch. Example with a limit of 2: 09:00, 09:01, 09:02,
                            // 09:05 keeps 09:00 and 09:05.
                            for (int i = 1; i < dv.Count; i++)
                            {
                                double DiffInMin = CommonFunction.DateDiff(DateInterval.Minute, dv[i - 1]["LogDate"].ToString(), dv[i]["LogDate"].ToString());
                                if (App_MasterSettings_MinDiffBetweenTwoPunch >= DiffInMin && Convert.ToInt16(dv[i]["DeviceId"]) != 5)
                                {
                                    dv.Delete(i);
                                    i--;
                                }
                            }
                            // ToTable materialises the surviving rows in view order, which is
                            // still ascending LogDate.
                            dt = dv.ToTable();
                            drPunching = dt.Select();
                        }
                        #endregion Sort by date

                        #region Alternate In\Out

                        // Collects the ids of every device marked as alternate in/out; their
                        // direction is decided by punch order rather than by the device.
                        DataRow[] drAltDevice = Master_DeviceDetails.Select("DeviceDirection='Alternate In\\Out Device'");
                        string strDevice = "";
                        foreach (DataRow dr in drAltDevice)
                        {
                            strDevice += dr["DeviceId"].ToString() + ",";
                        }

                        // Device 5 is always added last, which also closes the comma list, e.g.
                        // devices 7 and 9 give "7,9,5".
                        strDevice += "5";
                        DataRow[] drAltPurches = dt.Select("DeviceId in(" + strDevice + ")", "LogDate asc", DataViewRowState.CurrentRows);
                        // Only the alternate devices' punches count for parity, in time order: the
                        // 1st, 3rd, 5th become "in" and the 2nd, 4th become "out". Example 08:00,
                        // 13:00, 17:30 become in, out, in. Punches from other devices keep the
                        // direction they already had.
                        for (int i = 0; i < drAltPurches.Length; i++)
                        {
                            DataRow dr = drAltPurches[i];
                            dr.BeginEdit();

                            if (i % 2 == 0)
                            {
                                dr["AttDirection"] = "in";
                                // Rewrites an "HH:mm:ss()" entry for this punch in the report
                                // string to carry the direction just set; entries with a different
                                // text are left unchanged.
                                objAttendanceLogs.ReportPunchRecords = objAttendanceLogs.ReportPunchRecords.Replace(Convert.ToDateTime(dr["LogDate"]).ToString("HH:mm:ss") + "()", Convert.ToDateTime(dr["LogDate"]).ToString("HH:mm:ss") + "(in)");
                            }
                            else
                            {
                                dr["AttDirection"] = "out";
                                objAttendanceLogs.ReportPunchRecords = objAttendanceLogs.ReportPunchRecords.Replace(Convert.ToDateTime(dr["LogDate"]).ToString("HH:mm:ss") + "()", Convert.ToDateTime(dr["LogDate"]).ToString("HH:mm:ss") + "(out)");
                            }
                            dr.EndEdit();
                        }
                        #endregion Alternate In\Out

                        // The filtered, de-duplicated and direction-tagged rows replace the shared
                        // punch table used by all later steps.
                        objAttCalculationPunchForFlexishift = dt;
                        dt.Dispose();
                    }

                    #region Generate Punches

                    if (objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count > 0)
                    {
                        // Builds one "HH:mm(direction)name," entry per remaining punch, e.g.
                        // "09:02(in)ME,18:10(out)OD,", always with a trailing comma.
                        string strPurches = "";
                        string strDeviceName = "";
                        foreach (DataRow dr in objAttCalculationPunchForFlexishift.Rows)
                        {
                            string strAttMType = dr["AttenndanceMarkingType"] == DBNull.Value ? "" : dr["AttenndanceMarkingType"].ToString();
                            string sDeviceSName = "";
                            string sDeviceName = "";

                            // The device short name is looked up only when IsSDNameInPRecords is
                            // on; otherwise devices other than 5 and 2 get an empty name.
                            if (App_MasterSettings_IsSDNameInPRecords)
                            {
                                string devieID = dr["DeviceId"].ToString();

                                DataRow drDevice = Master_DeviceDetails.Select("DeviceId=" + devieID).FirstOrDefault();

                                if (drDevice != null)
                                {
                                    sDeviceSName = drDevice["DeviceSName"].ToString();
                                }
                            }
                            #region Device Name
                            // Device 5 is labelled by its marking type (AttRegularize, Android, or
                            // ME for any other value, DBNull included), and device 2 is labelled
                            // OD.
                            if (dr["DeviceId"].ToString() == "5" && strAttMType == "AttRegularize")
                            { strDeviceName = "AttRegularize"; }
                            else if (dr["DeviceId"].ToString() == "5" && strAttMType == "Android") { strDeviceName = "Android"; }
                            else if (dr["DeviceId"].ToString() == "5") { strDeviceName = "ME"; }
                            else if (dr["DeviceId"].ToString() == "2") { strDeviceName = "OD"; }
                            else
                            {//3=Unknown
                                strDeviceName = sDeviceSName;
                            }
                            #endregion Device Name

                            strPurches = strPurches + Convert.ToDateTime(dr["LogDate"]).ToString("HH:mm") + "(" + dr["AttDirection"].ToString().Trim() + ")" + strDeviceName + ",";
                        }
                        // PunchRecords gets the same string because the pairing calculation below
                        // parses it back into in/out times.
                        objAttendanceLogs.ReportPunchRecords = strPurches; objAttendanceLogs.PunchRecords = strPurches;
                    }
                    #endregion Generate Punche

                    // DateTime.MinValue means "not found": minPurch becomes the first "in" punch,
                    // and maxPurch the last punch only when there are at least two rows.
                    DateTime minPurch = DateTime.MinValue, maxPurch = DateTime.MinValue;
                    if (objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count > 0)
                    {
                        // Start with the span from the first to the last punch in minutes, e.g.
                        // 09:00 to 18:30 gives 570.
                        iminutes = CommonFunction.DateDiff(DateInterval.Minute, Convert.ToDateTime(objAttCalculationPunchForFlexishift.Rows[0]["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(objAttCalculationPunchForFlexishift.Rows[(objAttCalculationPunchForFlexishift.Rows.Count) - 1]["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"));

                        foreach (DataRow dritem in objAttCalculationPunchForFlexishift.Rows)
                        {
                            if (dritem["AttDirection"].ToString() == "in")
                            { minPurch = Convert.ToDateTime(dritem["LogDate"]); break; }
                        }
                    }
                    if (objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count > 1)
                    {
                        maxPurch = Convert.ToDateTime(objAttCalculationPunchForFlexishift.Rows[(objAttCalculationPunchForFlexishift.Rows.Count) - 1]["LogDate"]);
                    }
                    // The span is thrown away when there is no "in" punch, or when the first in is
                    // later than maxPurch; a single punch leaves maxPurch at MinValue, so it
                    // always ends with 0 minutes.
                    if (minPurch.Equals(DateTime.MinValue)) { iminutes = 0; }
                    else if (minPurch.Equals(DateTime.MinValue)) { iminutes = 0; }
                    else if (minPurch > maxPurch) { iminutes = 0; }


                    // When first and last punch are not to be used, worked time is instead the sum
                    // of in/out pairs read back from the PunchRecords text.
                    if (App_Category_IsConsiderFirstAndLastPunch == false)
                    {
                        //Not multiple punch working time 
                        iminutes = 0;

                        List<DateTime> lstpunch = new List<DateTime>();
                        string PunchRecor = objAttendanceLogs.PunchRecords;

                        // For each entry containing "out", the nearest earlier entry containing
                        // "in" is its partner; both are cut to their first five characters (HH:mm)
                        // and placed on the process date.
                        for (int p = 0; p < PunchRecor.Split(new Char[] { ',' }).Length; p++)
                        {
                            if (PunchRecor.Split(new Char[] { ',' })[p].ToString().Contains("out"))
                            {
                                for (int q = p; q >= 0; q--)
                                {
                                    if (PunchRecor.Split(new Char[] { ',' })[q].ToString().Contains("in"))
                                    {
                                        string Intime = PunchRecor.Split(new Char[] { ',' })[q].ToString();
                                        string OutTime = PunchRecor.Split(new Char[] { ',' })[p].ToString();

                                        string inHtime = Intime.Substring(0, 5);
                                        string OutHTime = OutTime.Substring(0, 5);

                                        DateTime inTime = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + inHtime);
                                        DateTime OutTimes = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + OutHTime);

                                        // An out time earlier than its in time is taken as the
                                        // next day, so 22:00 in and 06:00 out counts as 480
                                        // minutes.
                                        if (inTime > OutTimes)
                                        { OutTimes = OutTimes.AddDays(1); }

                                        // Drops everything up to and including the matched in and
                                        // out entries. Setting p to 0 then means that, after the
                                        // loop increment, scanning resumes at the second entry of
                                        // the shortened string. Example:
                                        // "09:00(in)ME,13:00(out)ME,14:00(in)ME,18:00(out)ME,"
                                        // leaves ",14:00(in)ME,18:00(out)ME,".
                                        PunchRecor = PunchRecor.Remove(0, PunchRecor.IndexOf(Intime) + Intime.Length);
                                        int r = PunchRecor.IndexOf(OutTime) + OutTime.Length;
                                        if (PunchRecor.Length >= r)
                                        {
                                            PunchRecor = PunchRecor.Remove(0, r);
                                        }
                                        lstpunch.Add(inTime); lstpunch.Add(OutTimes);
                                        p = 0;
                                        break;

                                    }
                                }
                            }
                        }

                        // lstpunch holds in/out pairs back to back, so summing every odd index
                        // against the one before it gives, in the example above, 240 + 240 = 480
                        // minutes.
                        for (int r = 1; r < lstpunch.Count; r += 2)
                        {
                            iminutes += CommonFunction.DateDiff(DateInterval.Minute, lstpunch[r - 1], lstpunch[r]);
                        }

                    }

                    #region Other
                    // An empty DataView, not null, stands in when there are no punches, so the
                    // Count test below is simply 0.
                    DataView firstpurch = new DataView();
                    if (objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count > 0)
                        firstpurch = objAttCalculationPunchForFlexishift.DefaultView;


                    if (firstpurch.Count == 1)
                    {
                        #region Single Punch

                        // Only a lone punch marked "in" or carrying no direction goes through the
                        // single-punch policy; a lone "out" is left as it is.
                        if (firstpurch[0]["AttDirection"].ToString() == "in" || firstpurch[0]["AttDirection"].ToString().Trim() == "")
                        {
                            DateTime dt_SE = new DateTime();
                            // "In punch + 1 mins" adds a system-entry out punch one minute later,
                            // e.g. in 09:15 gives out 09:16. Columns are set by position, so this
                            // depends on the punch table's column order. The row goes into the
                            // table itself, so the out-punch search further down can pick it up.
                            // iminutes was already computed and stays 0.
                            if (App_Category_ForSinglePunch == "In punch + 1 mins")
                            {
                                dt_SE = Convert.ToDateTime(firstpurch[0]["LogDate"]).AddMinutes(1);
                                DataRowView ndr = firstpurch.AddNew();
                                ndr.BeginEdit();
                                ndr[0] = 1;
                                ndr[1] = DateTime.Now;
                                ndr[2] = objEmployeeDataRow["EmployeeCodeInDevice"].ToString();
                                ndr[3] = dt_SE;
                                ndr[4] = "out";
                                ndr[5] = "out";
                                ndr[6] = "out";
                                ndr[7] = "0";
                                ndr[8] = "0";
                                ndr[9] = "System Entry";
                                ndr[10] = 4;
                                ndr[11] = "";
                                ndr.EndEdit();


                                if (objAttendanceLogs.AttCalculationPunch == null)
                                { objAttendanceLogs.AttCalculationPunch = new List<DateTime>(); }
                                objAttendanceLogs.AttCalculationPunch.Add(dt_SE);


                                // The "(SE)" suffix and device id 4 mark the out time as
                                // system-generated.
                                objAttendanceLogs.PunchOutTime = dt_SE.ToString("HH:mm:ss") + "(SE)";
                                objAttendanceLogs.OutTimeTemptature = "";
                                objAttendanceLogs.PunchOutDeviceId = 4;
                                objAttendanceLogs.PunchRecords = objAttendanceLogs.PunchRecords + dt_SE.ToString("HH:mm:ss") + "(out)";
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Absent")
                            {
                                objAttendanceLogs.PunchOutTime = "00:00";
                            }
                            else if (App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                            {
                                #region No System Entry (S.E) +Present
                                // "No System Entry (S.E) +Present" records lateness only on an
                                // ordinary working day. Late minutes are counted from
                                // App_Shift_BeginTime and drop to 0 below the late grace or when a
                                // short leave covers them. Example: begin 09:00, punch 09:20,
                                // grace 15 gives 20, and a grace of 30 gives 0.
                                if (!(Convert.ToBoolean(objAttendanceLogs.IsOnLeave) || Convert.ToBoolean(objAttendanceLogs.WeeklyOff) || Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) || Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) || Convert.ToBoolean(objAttendanceLogs.Holiday)))
                                {
                                    if (Convert.ToDateTime(firstpurch[0]["LogDate"]) > App_Shift_BeginTime)
                                    {
                                        double iLateappear = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, Convert.ToDateTime(firstpurch[0]["LogDate"]));
                                        if (iLateappear < App_Category_GraceTimeForLateComing)
                                        {
                                            iLateappear = 0;
                                        }
                                        objAttendanceLogs.LateAppearBy = Convert.ToInt32(iLateappear);
                                        if (objAttendanceLogs.IsOnShortLeave == 1 && objAttendanceLogs.LateAppearBy <= App_Category_ShortLeaveDurationMins)
                                        {
                                            objAttendanceLogs.LateAppearBy = 0;
                                        }
                                    }
                                }

                                // The out date is set to the bare "1900-01-01" with no time part.
                                objAttendanceLogs.PunchOutTime = "00:00";
                                objAttendanceLogs.OutTimeTemptature = "";
                                objAttendanceLogs.OutTimeDateTime = "1900-01-01";
                                #endregion No System Entry (S.E) +Present
                            }
                            else if (App_Category_ForSinglePunch == "No Shift +Absent" && !(Convert.ToBoolean(objAttendanceLogs.IsOnLeave) || Convert.ToBoolean(objAttendanceLogs.WeeklyOff) || Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) || Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) || Convert.ToBoolean(objAttendanceLogs.Holiday)))
                            {
                                objAttendanceLogs.PunchOutTime = "00:00";
                                objAttendanceLogs.OutTimeTemptature = "";
                                objAttendanceLogs.OutTimeDateTime = "1900-01-01 00:00:00";

                                objAttendanceLogs.PunchInTime = "00:00";
                                objAttendanceLogs.InTimeTemptature = "";
                                objAttendanceLogs.InTimeDateTime = "1900-01-01 00:00:00";

                                objAttendanceLogs.ShiftId = 3;
                                objAttendanceLogs.PunchInDeviceId = 3;
                                objAttendanceLogs.PunchOutDeviceId = 3;
                                objAttendanceLogs.AttCalculationPunch = new List<DateTime>();
                            }
                        }
                        #endregion Single Punch
                    }


                    DataRow drAttendance;
                    // A category-level flexi shift wins over the day's own shift id and is also
                    // written back as the day's shift. Without a matching flexi detail row, none
                    // of the early, overtime or break steps below run.
                    if (App_Category_FlexiShiftId > 0)
                    {
                        drAttendance = Master_FlexibleShiftDetails.Select("ShiftId=" + App_Category_FlexiShiftId.ToString()).FirstOrDefault();
                        objAttendanceLogs.ShiftId = App_Category_FlexiShiftId;
                    }
                    else
                        drAttendance = Master_FlexibleShiftDetails.Select("ShiftId=" + objAttendanceLogs.ShiftId).FirstOrDefault();

                    if (drAttendance != null)
                    {
                        // Early departure is the shortfall against FlexiShiftDuration. It is 0
                        // when nothing was worked, when the day ran over, or when the shortfall is
                        // under the early-going grace. Example: duration 540, worked 500 gives 40;
                        // worked 530 gives 10, which is under a grace of 15 and becomes 0.
                        double Outminute = Convert.ToInt16(drAttendance["FlexiShiftDuration"]) - iminutes;
                        if (iminutes == 0) { Outminute = 0; }
                        if (Outminute < 0 || Outminute < App_Category_GracetimeForEarlyGoing)
                        { Outminute = 0; }

                        double iOverTime = 0;
                        // Overtime is counted only under the flexi-only formula, as worked minus
                        // shift duration floored at 0, e.g. 600 - 540 = 60.
                        if (iminutes > 0 && App_Category_OTFormula == "TotalDuration-ShiftDuration(Flexi Shift Only)")

                        {
                            iOverTime = iminutes - Convert.ToInt16(drAttendance["FlexiShiftDuration"]);
                            if (iOverTime < 0) { iOverTime = 0; }
                        }

                        // A fractional minute of work below one is counted as a full minute.
                        if (iminutes > 0 && iminutes < 1)
                        { iminutes = 1; }

                        // With overtime, working hours are capped at the shift duration and the
                        // rest sits in overtime (600 worked on a 540 shift gives 540 + 60).
                        // Convert.ToInt16 rounds fractional minutes.
                        objAttendanceLogs.WorkingHours = (iOverTime > 0 ? Convert.ToInt16(drAttendance["FlexiShiftDuration"]) : Convert.ToInt16(iminutes));
                        // OverTimeE keeps the unadjusted overtime; only OverTime goes through the
                        // minimum, maximum and no-approval rounding below.
                        objAttendanceLogs.OverTimeE = Convert.ToInt16(iOverTime);
                        objAttendanceLogs.OverTime = Convert.ToInt16(iOverTime);

                        // Overtime under the category minimum is dropped, and when a maximum is
                        // enabled anything above it is cut down to it.
                        if (objAttendanceLogs.OverTime < App_Category_MinOT) { objAttendanceLogs.OverTime = 0; }
                        if (App_Category_IsMaxOT && objAttendanceLogs.OverTime > App_Category_MaxOT)
                        { objAttendanceLogs.OverTime = App_Category_MaxOT; }
                        #region Round OT to Nearest Hour


                        // Nearest-hour rounding with no approval needed: a remainder under 30
                        // rounds down and 30 or more rounds up. Example 80 gives 60 and 95 gives
                        // 120.
                        if (App_Category_IsRoundOTtoNearestHour && objAttendanceLogs.OverTime > 0 && App_Category_IsOTApprovalRequired == false)
                        {

                            int intQuotient = objAttendanceLogs.OverTime / 60;
                            int intRemainder = objAttendanceLogs.OverTime % 60;

                            if (intRemainder > 0)
                            {
                                if (intRemainder < 30)
                                {
                                    objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - intRemainder;
                                }
                                else
                                {
                                    objAttendanceLogs.OverTime = objAttendanceLogs.OverTime + (60 - intRemainder);
                                }
                            }
                        }

                        // When nearest-minutes rounding uses a step other than 15 or 30, the same
                        // nearest-hour rule is applied.
                        if (App_Category_IsRoundOTtoNearest && App_Category_RoundOTtoNearestMins != 15 && App_Category_RoundOTtoNearestMins != 30 && objAttendanceLogs.OverTime > 0 && App_Category_IsOTApprovalRequired == false)
                        {

                            int intQuotient = objAttendanceLogs.OverTime / 60;
                            int intRemainder = objAttendanceLogs.OverTime % 60;

                            if (intRemainder > 0)
                            {
                                if (intRemainder < 30)
                                {
                                    objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - intRemainder;
                                }
                                else
                                {
                                    objAttendanceLogs.OverTime = objAttendanceLogs.OverTime + (60 - intRemainder);
                                }
                            }
                        }

                        // With approval required, only OverTimeE is rounded to the nearest hour,
                        // since OverTime is later replaced by the approved figure.
                        if (App_Category_IsRoundOTtoNearestHour && objAttendanceLogs.OverTimeE > 0 && App_Category_IsOTApprovalRequired == true)
                        {
                            int intQuotient = objAttendanceLogs.OverTimeE / 60;
                            int intRemainder = objAttendanceLogs.OverTimeE % 60;

                            if (intRemainder > 0)
                            {
                                if (intRemainder < 30)
                                {
                                    objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE - intRemainder;
                                }
                                else
                                {
                                    objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE + (60 - intRemainder);
                                }
                            }
                        }

                        // Round-down rule: a remainder of 1-29 is dropped, and 31-59 becomes the
                        // whole hours plus 30. Example 75 gives 60 and 100 gives 90; a remainder
                        // of exactly 30 matches neither branch and stays.
                        if (App_Category_IsRoundDownOTtoNearestHour && objAttendanceLogs.OverTime > 0 && App_Category_IsOTApprovalRequired == false)
                        {
                            int intQuotient = objAttendanceLogs.OverTime / 60;
                            int intRemainder = objAttendanceLogs.OverTime % 60;

                            if (intRemainder > 0)
                            {
                                if (intRemainder < 30)
                                {
                                    objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - intRemainder;
                                }
                                else if (intRemainder > 30 && intRemainder < 60)
                                {
                                    objAttendanceLogs.OverTime = (intQuotient * 60) + 30;
                                }
                            }
                        }
                        #endregion Round OT to Nearest Hour

                        #region Round OT to Nearest
                        if (App_Category_IsRoundOTtoNearest && objAttendanceLogs.OverTime > 0 && App_Category_IsOTApprovalRequired == false)
                        {
                            // 15-minute step: a remainder of 1-7 is dropped and 9-14 becomes
                            // quotient*15 + 8. Example 50 gives 45 and 41 gives 38.
                            if (App_Category_RoundOTtoNearestMins == 15)
                            {
                                int intQuotient = objAttendanceLogs.OverTime / 15;
                                int intRemainder = objAttendanceLogs.OverTime % 15;

                                if (intRemainder > 0)
                                {
                                    if (intRemainder < 8)
                                    {
                                        objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - intRemainder;
                                    }
                                    else if (intRemainder > 8 && intRemainder < 15)
                                    {
                                        objAttendanceLogs.OverTime = (intQuotient * 15) + 8;
                                    }
                                }
                            }

                            // 30-minute step: a remainder of 1-14 is dropped and 16-29 becomes
                            // quotient*30 + 15. Example 50 gives 45 and 70 gives 60.
                            if (App_Category_RoundOTtoNearestMins == 30)
                            {
                                int intQuotient = objAttendanceLogs.OverTime / 30;
                                int intRemainder = objAttendanceLogs.OverTime % 30;

                                if (intRemainder > 0)
                                {
                                    if (intRemainder < 15)
                                    {
                                        objAttendanceLogs.OverTime = objAttendanceLogs.OverTime - intRemainder;
                                    }
                                    else if (intRemainder > 15 && intRemainder < 30)
                                    {
                                        objAttendanceLogs.OverTime = (intQuotient * 30) + 15;
                                    }
                                }
                            }
                        }

                        // The same round-down rule is applied to OverTimeE when approval is
                        // required.
                        if (App_Category_IsRoundDownOTtoNearestHour && objAttendanceLogs.OverTimeE > 0 && App_Category_IsOTApprovalRequired == true)
                        {
                            int intQuotient = objAttendanceLogs.OverTimeE / 60;
                            int intRemainder = objAttendanceLogs.OverTimeE % 60;

                            if (intRemainder > 0)
                            {
                                if (intRemainder < 30)
                                {
                                    objAttendanceLogs.OverTimeE = objAttendanceLogs.OverTimeE - intRemainder;
                                }
                                else if (intRemainder > 30 && intRemainder < 60)
                                {
                                    objAttendanceLogs.OverTimeE = (intQuotient * 60) + 30;
                                }
                            }
                        }

                        #endregion Round Down OT to Nearest Hour

                        // Flexi shifts record no lateness here, so any late value set by the
                        // single-punch policy is cleared whenever a flexi detail row exists.
                        objAttendanceLogs.LateAppearBy = 0;
                        objAttendanceLogs.LateByAdjustment = 0;
                        objAttendanceLogs.LateComEarlygoingAdjustment = 0;

                        objAttendanceLogs.EarlyDepartureBy = Convert.ToInt16(Outminute);

                        // A short leave cancels the early departure when the early minutes fit
                        // within the short-leave duration.
                        if (objAttendanceLogs.IsOnShortLeave == 1 && objAttendanceLogs.EarlyDepartureBy <= App_Category_ShortLeaveDurationMins)
                        {
                            objAttendanceLogs.EarlyDepartureBy = 0;
                        }

                        // On a weekly off, holiday or restricted holiday with this option on, all
                        // worked minutes become overtime and working hours are zeroed. That zero
                        // also makes the day-off comp-off step below skip the day.
                        if (App_Category_ConsiderWP_HPInOT && objAttendanceLogs.WorkingHours > 0)
                        {
                            if (Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) || Convert.ToBoolean(objAttendanceLogs.Holiday) || Convert.ToBoolean(objAttendanceLogs.WeeklyOff))
                            {
                                objAttendanceLogs.OverTime = Convert.ToInt32(iminutes);
                                objAttendanceLogs.OverTimeE = Convert.ToInt32(iminutes);
                                objAttendanceLogs.TotalDuration = 0;
                                objAttendanceLogs.WorkingHours = 0;
                            }
                        }



                        // The first punch marked "in", or with no direction, gives the in time,
                        // device and temperature; DBNull temperature is stored as an empty string.
                        foreach (DataRow dr in objAttCalculationPunchForFlexishift.Rows)
                        {
                            if (dr["AttDirection"].ToString() == "in" || dr["AttDirection"].ToString().Trim() == "")
                            {
                                objAttendanceLogs.PunchInTime = Convert.ToDateTime(dr["LogDate"]).ToString("HH:mm:ss");
                                objAttendanceLogs.InTimeDateTime = Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                                objAttendanceLogs.PunchInDeviceId = Convert.ToInt16(dr["DeviceId"]);
                                objAttendanceLogs.InTimeTemptature = dr["Temperature"] == DBNull.Value ? "" : Convert.ToString(dr["Temperature"]);
                                break;
                            }
                        }

                        // In pairing mode the loop keeps overwriting, so the last "out" punch
                        // becomes the out time. Otherwise the last punch is used, but only when
                        // there are at least two.
                        if (App_Category_IsConsiderFirstAndLastPunch == false)
                        {
                            foreach (DataRow dr in objAttCalculationPunchForFlexishift.Rows)
                            {
                                if (dr["AttDirection"].ToString() == "out")
                                {
                                    objAttendanceLogs.PunchOutTime = Convert.ToDateTime(dr["LogDate"]).ToString("HH:mm:ss");
                                    objAttendanceLogs.OutTimeDateTime = Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                                    objAttendanceLogs.OutTimeTemptature = dr["Temperature"] == DBNull.Value ? "" : Convert.ToString(dr["Temperature"]);
                                    objAttendanceLogs.PunchOutDeviceId = Convert.ToInt16(dr["DeviceId"]);
                                }
                            }

                        }
                        else
                        {
                            if (objAttCalculationPunchForFlexishift.Rows.Count > 1)
                            {
                                objAttendanceLogs.PunchOutTime = Convert.ToDateTime(objAttCalculationPunchForFlexishift.Rows[(objAttCalculationPunchForFlexishift.Rows.Count) - 1]["LogDate"]).ToString("HH:mm:ss");
                                objAttendanceLogs.OutTimeDateTime = Convert.ToDateTime(objAttCalculationPunchForFlexishift.Rows[(objAttCalculationPunchForFlexishift.Rows.Count) - 1]["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                                objAttendanceLogs.PunchOutDeviceId = Convert.ToInt16(objAttCalculationPunchForFlexishift.Rows[(objAttCalculationPunchForFlexishift.Rows.Count) - 1]["DeviceId"]);
                                objAttendanceLogs.OutTimeTemptature = objAttCalculationPunchForFlexishift.Rows[(objAttCalculationPunchForFlexishift.Rows.Count) - 1]["Temperature"] == DBNull.Value ? "" : Convert.ToString(objAttCalculationPunchForFlexishift.Rows[(objAttCalculationPunchForFlexishift.Rows.Count) - 1]["Temperature"]);
                            }
                           
                        }
                        #region Break Calculation

                        // The break starts as the configured flexi break length. When break punch
                        // margins are set, it becomes the span between the first and last punch
                        // inside the widened break window. Example: break 13:00-14:00 with
                        // 30-minute margins looks at 12:30-14:30, and punches at 12:55 and 13:40
                        // give 45.
                        int iBreakMins = Convert.ToInt16(drAttendance["FlexiShiftBreakDuration"]);

                        if (App_Shift_Break1PunchBeginBefore > 0 && App_Shift_Break1PunchEndAfter > 0)
                        {
                            DateTime bs = App_Shift_Break1BeginTime.AddMinutes(-App_Shift_Break1PunchBeginBefore);
                            DateTime be = App_Shift_Break1EndTime.AddMinutes(App_Shift_Break1PunchEndAfter);

                            DataRow[] drSelect = objAttCalculationPunchForFlexishift.Select("LogDate>='" + bs.ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate<='" + be.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                            if (drSelect.Length > 1)
                            {
                                DateTime bme = Convert.ToDateTime(drSelect[0]["LogDate"]);
                                DateTime ame = Convert.ToDateTime(drSelect[(drSelect.Length) - 1]["LogDate"]);

                                iBreakMins = CommonFunction.DateDiff_int(DateInterval.Minute, bme.ToString("yyyy-MM-dd HH:mm:ss"), ame.ToString("yyyy-MM-dd HH:mm:ss"));

                            }
                        }

                        // With this option the break is rebuilt from the punches strictly between
                        // the first in and the last punch, taken two at a time with each pair's
                        // gap added up. Example: first 09:00, last 18:00 and inner punches 13:00
                        // and 13:45 give 45. An unpaired last inner punch throws on i + 1, the
                        // empty catch swallows it, and it adds nothing.
                        if (App_Category_IsConIntrPunchInBreak)
                        {
                            iBreakMins = 0;
                            DataRow[] drselectPursh = objAttCalculationPunchForFlexishift.Select("LogDate>'" + minPurch.ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate<'" + maxPurch.ToString("yyyy-MM-dd HH:mm:ss") + "'");

                            if (drselectPursh.Length > 0)
                            {
                                for (int i = 0; i < drselectPursh.Length; i += 2)
                                {
                                    try
                                    {
                                        int a = CommonFunction.DateDiff_int(DateInterval.Minute, Convert.ToDateTime(drselectPursh[i]["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(drselectPursh[i + 1]["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"));
                                        iBreakMins = iBreakMins + a;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }

                        }

                        // A configured minimum break length is a floor for the break.
                        if (App_Shift_MinBreak1Duration > 0)
                        {
                            if (iBreakMins <= App_Shift_MinBreak1Duration)
                            { iBreakMins = App_Shift_MinBreak1Duration; }
                        }

                        // The break is taken off working hours only for full days with deduction
                        // enabled and some work recorded; a working-hours figure smaller than the
                        // break goes negative.
                        if (App_Shift_IsPartialDay == false && App_Category_IsDeductBreakHourFromWorkDuration && objAttendanceLogs.WorkingHours > 0)
                        {
                            objAttendanceLogs.WorkingHours = objAttendanceLogs.WorkingHours - iBreakMins;
                            objAttendanceLogs.TotalDuration = objAttendanceLogs.WorkingHours;
                        }

                        #endregion Break Calculation

                    }


                    // TotalDuration always ends as the raw worked minutes with no break deducted,
                    // replacing the values given to it above.
                    objAttendanceLogs.TotalDuration = Convert.ToInt32(iminutes);
                    #endregion Other

                    #region Comp Off

                    // Day-off comp-off is decided by working hours: up to the no-comp-off limit
                    // gives 0, below the half limit gives 0.5, and at or above it gives 1. Example
                    // with limits 120 and 240: 100 gives 0, 200 gives 0.5 and 300 gives 1.
                    if (objAttendanceLogs.WeeklyOff == 1 || objAttendanceLogs.Holiday == 1 || objAttendanceLogs.IsOnRestrictedHoliday == 1)
                    {
                        if (objAttendanceLogs.WorkingHours > 0)
                        {
                            if (App_Category_IsCalculateNoCompOff || App_Category_IsCalculateHalfCompOff)
                            {
                                if (App_Category_IsCalculateNoCompOff == true && objAttendanceLogs.WorkingHours <= App_Category_CalculateNoCompOffMins)
                                {
                                    objAttendanceLogs.CompOff = 0;
                                }
                                else if (App_Category_IsCalculateHalfCompOff == true && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfCompOffMins)
                                {
                                    objAttendanceLogs.CompOff = 0.5;
                                }
                                else if (App_Category_IsCalculateHalfCompOff == true && objAttendanceLogs.WorkingHours >= App_Category_CalculateHalfCompOffMins)
                                {
                                    objAttendanceLogs.CompOff = 1;
                                }
                            }
                        }
                    }
                    #endregion Comp Off

                    #region OT Approval
                    // When approval is required, overtime is only what is approved in
                    // EmployeeOTApproved for this employee and date. Oracle uses ROWNUM instead of
                    // TOP, and the date sits between # delimiters. A result of zero or less clears
                    // all four overtime fields.
                    if (App_Category_IsOTApprovalRequired == true)
                    {
                        objAttendanceLogs.OverTime = 0;

                        string strOT = "Select top 1 OverTime from EmployeeOTApproved where AttendanceDate=#" + objAttendanceLogs.ProcessAttDate + "# and EmployeeId=" + objAttendanceLogs.EmployeeId + " and IsApproved=1";

                        if (eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
                        {
                            strOT = "Select OverTime from EmployeeOTApproved where AttendanceDate=#" + objAttendanceLogs.ProcessAttDate + "# and EmployeeId=" + objAttendanceLogs.EmployeeId + " and IsApproved=1 and ROWNUM <= 1";
                        }

                        int iOt = eTime_ExecuteScalarInt(strOT, "");

                        if (iOt > 0)
                        {
                            objAttendanceLogs.OverTime = iOt;

                        }
                        else
                        {
                            objAttendanceLogs.OverTime = 0;
                            objAttendanceLogs.OverTime1 = 0;
                            objAttendanceLogs.OverTime2 = 0;
                            objAttendanceLogs.OverTime3 = 0;

                        }
                    }
                    #endregion OT Approval

                    #region CompOff Based On OT
                    // On a day that is neither a weekly off nor a holiday, any overtime left can
                    // earn comp-off. The ladder is the same as above but with <= for the half-day
                    // limit, so with limits 60 and 180, 120 gives 0.5 and 200 gives 1.
                    if (objAttendanceLogs.OverTime > 0 && objAttendanceLogs.WeeklyOff == 0 && objAttendanceLogs.Holiday == 0)
                    {
                        if (App_Category_IsCalNoCompOffNormalOT == true && objAttendanceLogs.OverTime <= App_Category_CalNoCompOffNormalOTMins)
                        {
                            objAttendanceLogs.CompOff = 0;
                        }
                        else if (App_Category_IsCalHalfCompOffNormalOT == true && objAttendanceLogs.OverTime <= App_Category_CalHalfCompOffNormalOTMins)
                        { objAttendanceLogs.CompOff = 0.5; }
                        else if (App_Category_IsCalHalfCompOffNormalOT == true && objAttendanceLogs.OverTime > App_Category_CalHalfCompOffNormalOTMins)
                        { objAttendanceLogs.CompOff = 1; }
                    }
                    #endregion CompOff Based On OT

                    // Overtime is also filed by day type: weekly off goes to OverTime1, holiday to
                    // OverTime3, and every other day to OverTime2. A day that is both a weekly off
                    // and a holiday counts as a weekly off.
                    if (objAttendanceLogs.WeeklyOff == 1)
                    { objAttendanceLogs.OverTime1 = objAttendanceLogs.OverTime; }
                    else if (objAttendanceLogs.Holiday == 1)
                    { objAttendanceLogs.OverTime3 = objAttendanceLogs.OverTime; }
                    else { objAttendanceLogs.OverTime2 = objAttendanceLogs.OverTime; }


                }
            }


        }


    }
}
