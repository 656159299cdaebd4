/*
 * Resolves which shift applies to one employee on the processing date and loads its timings into
 * the class's shared App_Shift_* fields, which later attendance steps read. Sources are tried in a
 * fixed order: a fixed master-settings shift, an employee assignment covering the date, a rotation
 * assignment, a department assignment, the category default, and finally an auto-shift match. The
 * auto-shift match compares the day's punches with the begin or end time of each static shift.
 * Along the way it narrows objAttCalculationPunchDataView, the shared punch view, so that later
 * calculation sees only punches inside the chosen shift's window. It then adjusts overnight end
 * times and breaks. Weekly-off and holiday days are sent either to a fixed shift id or to
 * GetEmployeeAutoShiftOnWeeklyOff_Holiday.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ralroNor.ClassObj;

using System.Data.SqlClient;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, IDisposable
    {
        public void GetEmployeeShiftId(ProcessAttLogs objAttendanceLogs)
        {
            // Employee assignments are date ranges, so the processing date must fall between
            // ShiftDate and ToDate. Here and in the two lookups below, only rows with ShiftId
            // above 4 are considered.
            DataRow[] drC = Employee_EmployeeShift.Select("ShiftDate<='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString()
                + "' and ToDate>='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString()
                + "'  and ShiftId>4");
            // Department and rotation details hold one row per date, so these filters match
            // ShiftDate exactly instead of by range.
            DataRow[] drDS = Employee_DepartmentShiftDetails.Select("ShiftDate='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString()
                    + "'  and ShiftId>4");

            // This rotation result is used only when App_Employee_ShiftRotationMasterId is
            // positive, as the branch further down checks.
            DataRow[] drAS = Master_ShiftRotationMasterShiftDetails.Select("ShiftDate='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString()
                    + "'  and ShiftId>4  and ShiftRotationMasterId=" + App_Employee_ShiftRotationMasterId.ToString());


            // The fixed-shift setting overrides every per-employee source: the shift id becomes 2,
            // and begin and end come from master settings placed on the processing date.
            if (App_MasterSettings_IsFixedShift)
            {
                App_Shift_ShiftId = 2;
                App_Shift_BeginTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + App_MasterSettings_ShiftBeginTime);
                App_Shift_EndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + App_MasterSettings_ShiftEndTime);
                // The duration is taken before the overnight adjustment near the end of the
                // method, so it uses same-day begin and end times; for example, 09:00 to 18:00
                // gives 540 minutes.
                App_Shift_ShiftDuration = Convert.ToInt16(CommonFunction.DateDiff(ralroNor.DateInterval.Minute, App_Shift_BeginTime, App_Shift_EndTime));
            }
            else
            {
                // The first source that yields a row wins and the rest are ignored: employee
                // assignment, then rotation, then department, then category default.
                if (drC.Length > 0)
                {
                    WriteLog("Got from EmployeeShift - " + objAttendanceLogs.ProcessAttDate + " and EmployeeId - " + objAttendanceLogs.EmployeeId);
                    // If assignment ranges overlap, only the first matching row is used.
                    App_Shift_ShiftId = Convert.ToInt16(drC[0]["ShiftId"]);
                    // The assignment row supplies only the id, so full timings are read from
                    // Master_ShiftDetails. If the id is missing there, nothing is set and the
                    // App_Shift_* fields keep whatever values they already held.
                    DataRow drS = Master_ShiftDetails.Select("ShiftId=" + App_Shift_ShiftId).FirstOrDefault();
                    if (drS != null) { SetShiftParameterValue(drS, objAttendanceLogs); }
                }
                else if (App_Employee_ShiftRotationMasterId > 0 && drAS.Length > 0)
                {
                    // Rotation and department detail rows are passed directly to
                    // SetShiftParameterValue, with no Master_ShiftDetails lookup.
                    SetShiftParameterValue((DataRow)drAS[0], objAttendanceLogs);
                }
                else if (drDS.Length > 0)
                {
                    SetShiftParameterValue(drDS[0], objAttendanceLogs);
                }
                else if (App_Category_ShiftId > 0 && App_Category_FlexiShiftId == 0)
                {
                    // The category default applies only when the category has no flexi shift. With
                    // a flexi shift, the flexi block after this chain fills the shift settings
                    // instead.
                    DataRow drS = Master_ShiftDetails.Select("ShiftId=" + App_Category_ShiftId).FirstOrDefault();
                    if (drS != null) { SetShiftParameterValue(drS, objAttendanceLogs); }
                }
                else
                {
                    // Logic for Get Shift as Previous Day Punch Duration...

                    App_Shift_IsFoundFromAutoShift = true;
                    // Yesterday's attendance row decides where today's punches may start, so
                    // punches before yesterday's last out can be dropped from today's view.
                    DataRow drPrevDayRecord = Employee_AttendanceLogsDetails.Select("AttendanceDate='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(-1).ToString("yyyy-MM-dd") + "' and EmployeeId=" + objAttendanceLogs.EmployeeId).FirstOrDefault();

                    // Both branches cut the punch view at yesterday's out time. They differ in
                    // which rows they filter and how far ahead they look.
                    if (App_Category_IsCheckTillLastOut)
                    {
                        // Yesterday is used only when its row exists and has both BeginTime and
                        // EndTime set.
                        if (drPrevDayRecord != null && drPrevDayRecord["BeginTime"] != DBNull.Value && drPrevDayRecord["EndTime"] != DBNull.Value)
                        {
                            // check till previous day last out punch...
                            string PunchRecordsAsDateTime;
                            if (drPrevDayRecord["OutTimeDateTime"] != DBNull.Value)
                            {
                                PunchRecordsAsDateTime = Convert.ToDateTime(drPrevDayRecord["OutTimeDateTime"]).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else
                            {
                                // The 1900-01-01 marker stands for a missing out punch, and the
                                // check below leaves the view unchanged in that case.
                                PunchRecordsAsDateTime = ("1900-01-01 00:00:00");
                            }

                            //Get all Punches till first diff day's in punch.
                            if (objAttCalculationPunchDataView.Count > 0)
                            {
                                if (!PunchRecordsAsDateTime.Contains("1900-01-01"))
                                {
                                    // This branch filters the current view, keeping only punches
                                    // strictly after yesterday's out time, with no extra gap and
                                    // no upper bound.
                                    objAttCalculationPunchDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate > '" + PunchRecordsAsDateTime + "'", "LogDate asc", DataViewRowState.CurrentRows);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (drPrevDayRecord != null && drPrevDayRecord["BeginTime"] != DBNull.Value && drPrevDayRecord["EndTime"] != DBNull.Value)
                        {
                            // check till previous day last out punch...
                            string PunchRecordsAsDateTime;
                            if (drPrevDayRecord["OutTimeDateTime"] != DBNull.Value)
                            {
                                PunchRecordsAsDateTime = Convert.ToDateTime(drPrevDayRecord["OutTimeDateTime"]).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else
                            {
                                PunchRecordsAsDateTime = ("1900-01-01 00:00:00");
                            }

                            //Get all Punches till first diff day's in punch.
                            if (objAttCalculationPunchDataView.Count > 0)
                            {
                                if (!PunchRecordsAsDateTime.Contains("1900-01-01"))
                                {
                                    // This branch rebuilds the view from all device logs. It keeps
                                    // punches from yesterday's out time plus
                                    // App_MasterSettings_MinDiffBetweenTwoPunch minutes up to
                                    // 23:59 of the day after the processing date; for example, an
                                    // out at 06:10 with a 5-minute gap keeps punches after 06:15.
                                    objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate > '" + Convert.ToDateTime(PunchRecordsAsDateTime).AddMinutes(App_MasterSettings_MinDiffBetweenTwoPunch).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(1).ToString("yyyy-MM-dd") + " 23:59'", "LogDate asc", DataViewRowState.CurrentRows);
                                }
                            }
                        }
                    }


                    // If no remaining punch falls on the processing date itself, the view survives
                    // only when its first punch lies inside the early-morning window tested below.
                    // Otherwise the view is emptied.
                    if (objAttCalculationPunchDataView.ToTable().Select("LogDate > '" + objAttendanceLogs.ProcessAttDate + " 00:00:00' and LogDate<='" + objAttendanceLogs.ProcessAttDate + " 23:59:59'").FirstOrDefault() == null)
                    {
                        if (objAttCalculationPunchDataView.Count > 0)
                        {
                            // Rows[0] is the first row in the view's order, which is ascending
                            // LogDate whenever the view was rebuilt above.
                            DateTime CurrentPunchTime = Convert.ToDateTime(objAttCalculationPunchDataView.ToTable().Rows[0]["LogDate"]);
                            DateTime fromDate = Convert.ToDateTime(CurrentPunchTime.ToString("yyyy-MM-dd") + " 00:00:01"); // it means from 00:00:01 am
                            DateTime toDate = Convert.ToDateTime(CurrentPunchTime.ToString("yyyy-MM-dd") + " 02:00:00"); // it means toDate 02:00 am

                            // Both bounds are strict, so a first punch at 01:30 keeps the view,
                            // while 00:00:01 or anything from 02:00 onward empties it.
                            if (CurrentPunchTime > fromDate && CurrentPunchTime < toDate)
                            {
                                DataRow drPunch = objAttCalculationPunchDataView.ToTable().Rows[0];
                            }
                            else
                            {
                                objAttCalculationPunchDataView = new DataView(); // means no punch available.. so will get set to Weeklyoff/Holiday
                            }
                        }
                        else
                        {
                            objAttCalculationPunchDataView = new DataView();
                        }
                    }

                    // Auto-shift matching runs when punches remain. It always runs when
                    // App_MasterSettings_CDiffDaySBeginInTime is set, because in that mode each
                    // shift can search device logs for its own window even when the view is empty.
                    bool IsContinue = false;
                    if (!App_MasterSettings_CDiffDaySBeginInTime && objAttCalculationPunchDataView.Count > 0)
                    {
                        IsContinue = true;
                    }
                    else if (App_MasterSettings_CDiffDaySBeginInTime) { IsContinue = true; }
                    if (IsContinue)
                    {
                        IsShiftCalculatedFromAutoShift = true;
                        List<double> ListDiff = new List<double>();
                        double SelectedDiff = 0;
                        string CompareWithFirstPunch = "";
                        // In that mode the reference in-punch starts as the 1900-01-01 marker. It
                        // is replaced either by the first qualifying in-punch below or, when the
                        // view is empty, by a per-shift search.
                        if (App_MasterSettings_CDiffDaySBeginInTime)
                        {
                            CompareWithFirstPunch = "1900-01-01";
                        }
                        else
                        {
                            // Otherwise the first punch in the view is the fallback reference in
                            // case no in-punch qualifies.
                            CompareWithFirstPunch = objAttCalculationPunchDataView.ToTable().Rows[0]["LogDate"].ToString();
                        }

                        string CalcAsPerEndTimePunch = "";
                        // The first row whose direction is "in" or blank becomes the reference
                        // in-punch. When App_MasterSettings_InWorkCode is not -1, the loop stops
                        // at the first such row whether or not its work code matches, so only that
                        // one row is ever checked.
                        foreach (DataRowView drv in objAttCalculationPunchDataView)
                        {
                            if (drv["AttDirection"].ToString() == "in" || drv["AttDirection"].ToString().Trim() == "")
                            {
                                if (App_MasterSettings_InWorkCode == -1)
                                {
                                    CompareWithFirstPunch = drv["LogDate"].ToString();
                                    break;
                                }
                                else
                                {
                                    if (drv["WorkCode"].ToString() == App_MasterSettings_InWorkCode.ToString())
                                    {
                                        CompareWithFirstPunch = drv["LogDate"].ToString();
                                        break;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        // This loop has no break, so the last out-or-blank punch in view order
                        // wins. When App_MasterSettings_OutWorkCode is set, the last one carrying
                        // that code wins; if none matches, CalcAsPerEndTimePunch stays empty.
                        foreach (DataRowView drv in objAttCalculationPunchDataView)
                        {
                            if (drv["AttDirection"].ToString() == "out" || drv["AttDirection"].ToString().Trim() == "")
                            {
                                if (App_MasterSettings_OutWorkCode == -1)
                                {
                                    CalcAsPerEndTimePunch = drv["LogDate"].ToString(); // Get Last logs
                                }
                                else
                                {
                                    if (drv["WorkCode"].ToString() == App_MasterSettings_OutWorkCode.ToString())
                                    {
                                        CalcAsPerEndTimePunch = drv["LogDate"].ToString();
                                    }
                                }
                            }
                        }
                        // Only static shifts are candidates. ListDiff gets exactly one entry per
                        // row of Rows, in the same order, so the index of the minimum maps back to
                        // the matching shift row.
                        DataRow[] Rows = Master_ShiftDetails.Select("ShiftScheduleType='Static'");
                        bool IsFName = false;
                        foreach (DataRow row in Rows)
                        {
                            if (App_Employee_ShiftGroupId > 0)
                            {
                                if (Master_ShiftGroupDetails.Select("ShiftGroupId=" + App_Employee_ShiftGroupId).Count() > 0)
                                {
                                    // A leading comma is added so that the ",id," test also
                                    // matches the first entry. For example, "7,9," becomes
                                    // ",7,9,", and ShiftId 7 matches through ",7,"; an id matches
                                    // only if a comma follows it in the stored list.
                                    string ShiftIds = "," + Master_ShiftGroupDetails.Select("ShiftGroupId=" + App_Employee_ShiftGroupId)[0]["ShiftIds"].ToString();
                                    WriteLog("ShiftGroup ShiftIds are for - " + objAttendanceLogs.ProcessAttDate + " and EmployeeId - " + objAttendanceLogs.EmployeeId.ToString() + " and ShiftIds - " + ShiftIds);
                                    // Shifts outside the employee's group score 50000 instead of
                                    // being skipped. This keeps ListDiff aligned with Rows while
                                    // keeping those shifts from being picked over any closer
                                    // shift.
                                    if (!ShiftIds.Contains("," + row["ShiftId"]?.ToString() + ",")) { ListDiff.Add(50000); continue; }
                                }
                            }

                            string BeginTimestring = (objAttendanceLogs.ProcessAttDate + " " + row["BeginTime"]?.ToString());
                            string EndTimeString = (objAttendanceLogs.ProcessAttDate + " " + row["EndTime"]?.ToString());
                            // When matching on end time, an overnight shift such as 22:00–06:00
                            // has its end moved to the next day, so the end punch is compared with
                            // the correct date.
                            if (App_MasterSettings_CalcAutoShiftAsPer == "ShiftEndTime" && Convert.ToDateTime(BeginTimestring) > Convert.ToDateTime(EndTimeString)) { EndTimeString = Convert.ToDateTime(EndTimeString).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"); }
                            double dff = 0;
                            if (App_MasterSettings_CDiffDaySBeginInTime)
                            {
                                // In this mode each shift defines its own punch window:
                                // PunchBeginDuration minutes before begin and PunchEndDuration
                                // minutes after end.
                                int PunchBeginDurationOfShift = Convert.ToInt16(row["PunchBeginDuration"]);
                                string BeginTime = BeginTimestring;
                                DateTime StartTime = Convert.ToDateTime(BeginTimestring), sEndTime = Convert.ToDateTime(EndTimeString);
                                DateTime cmpWithFirstPunchTime = Convert.ToDateTime(CompareWithFirstPunch);
                                int PunchEndDurationOfShift = Convert.ToInt16(row["PunchEndDuration"]);
                                // NSIShift is true when the shift's begin window opens on the
                                // previous day and the reference in-punch is not on the processing
                                // date. For example, a begin at 00:30 with a 60-minute window
                                // opens at 23:30.
                                bool NSIShift = (Convert.ToDateTime(BeginTime).Date != Convert.ToDateTime(BeginTime).AddMinutes(-PunchBeginDurationOfShift).Date) && (cmpWithFirstPunchTime.Date != Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Date) ? true : false;

                                // With no punches in view, each shift searches device logs for its
                                // own window. IsFName records that this path ran, so a poor best
                                // match can be thrown away after the loop.
                                if (objAttCalculationPunchDataView.Count == 0)
                                {
                                    IsFName = true;
                                    // Only shifts whose padded window wraps past midnight, or
                                    // NSIShift shifts, perform the search. Every other shift
                                    // scores 5000.
                                    if ((StartTime.AddMinutes((double)-PunchBeginDurationOfShift) > sEndTime.AddMinutes(PunchEndDurationOfShift)) || (NSIShift))
                                    {
                                        // The end moves to the next day. For NSIShift the begin
                                        // moves as well, so the shift is compared as starting on
                                        // the day after the processing date.
                                        sEndTime = sEndTime.AddDays(1);
                                        if (NSIShift) { BeginTime = Convert.ToDateTime(BeginTime).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"); }
                                        // The window runs from begin minus PunchBeginDuration to
                                        // 23:59 on the date of the padded end. This same filter is
                                        // reapplied further down.
                                        string LogFilter = "LogDate >= '" + StartTime.AddMinutes(-PunchBeginDurationOfShift).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + sEndTime.AddMinutes(PunchEndDurationOfShift).ToString("yyyy-MM-dd") + " 23:59'";
                                        objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, LogFilter, "LogDate asc", DataViewRowState.CurrentRows);
                                        if (drPrevDayRecord != null && drPrevDayRecord["BeginTime"] != DBNull.Value && drPrevDayRecord["EndTime"] != DBNull.Value)
                                        {
                                            // The previous day's shift supplies its own punch end
                                            // and begin durations through ShiftDAL to work out
                                            // where yesterday's window closed.
                                            int ShiftId = Convert.ToInt32(drPrevDayRecord["ShiftId"]);
                                            string begintime = Convert.ToString(drPrevDayRecord["Begintime"]);

                                            var cls = new ShiftDAL();
                                            int PunchEndDuration = cls.GetPunchEndDurationByShiftId(ShiftId, "");
                                            int PunchBeginDuration = cls.GetBeginBeforedDurationByShiftId(ShiftId);
                                            string EndTime = Convert.ToDateTime(drPrevDayRecord["EndTime"]).AddMinutes(PunchEndDuration).ToString("HH:mm");
                                            // A begin later than yesterday's padded end is taken
                                            // as an overnight shift. In that case the search
                                            // restarts after that end on the processing date, plus
                                            // App_MasterSettings_MinDiffBetweenTwoPunch minutes.
                                            if (Convert.ToDateTime(begintime) > Convert.ToDateTime(EndTime))
                                            {
                                                objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate > '" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + EndTime).AddMinutes(App_MasterSettings_MinDiffBetweenTwoPunch).ToString("yyyy-MM-dd HH:mm:ss") + "'", "LogDate asc", DataViewRowState.CurrentRows);
                                            }

                                            if (objAttCalculationPunchDataView.Count > 0)
                                            {
                                                // The shift's own LogFilter is reapplied to the
                                                // rebuilt view. If nothing matches, the rebuilt view
                                                // is kept unfiltered.
                                                DataRow[] drs = objAttCalculationPunchDataView.ToTable().Select(LogFilter);
                                                if (drs.Length > 0) { objAttCalculationPunchDataView = drs.CopyToDataTable().DefaultView; }
                                            }
                                        }

                                        // The first "in" or blank-direction punch in the window
                                        // becomes the reference; the work-code rules used earlier
                                        // do not apply here.
                                        foreach (DataRowView drv in objAttCalculationPunchDataView)
                                        {
                                            if (drv["AttDirection"].ToString() == "in" || drv["AttDirection"].ToString().Trim() == "")
                                            {
                                                CompareWithFirstPunch = drv["LogDate"].ToString();
                                                break;
                                            }
                                        }

                                        // The score is the minute difference between that punch
                                        // and the possibly shifted begin. If no punch was found,
                                        // the reference keeps its earlier value.
                                        double datediff1 = CommonFunction.DateDiff(ralroNor.DateInterval.Minute, Convert.ToDateTime(CompareWithFirstPunch).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(BeginTime).ToString("yyyy-MM-dd HH:mm:ss"));
                                        dff = datediff1;
                                        // The view is reset so that the next shift in the loop
                                        // again takes the no-punch path and searches its own
                                        // window.
                                        objAttCalculationPunchDataView = new DataView();
                                    }
                                    else { dff = 5000; }
                                }
                                else
                                {
                                    // With punches present, the reference in-punch is compared
                                    // with the shift's begin time on the processing date.
                                    double datediff = CommonFunction.DateDiff(ralroNor.DateInterval.Minute, Convert.ToDateTime(CompareWithFirstPunch).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(BeginTime).ToString("yyyy-MM-dd HH:mm:ss"));
                                    dff = datediff;
                                }
                            }
                            else
                            {
                                dff = CommonFunction.DateDiff(ralroNor.DateInterval.Minute, CompareWithFirstPunch, BeginTimestring);
                            }
                            // The end-time difference is always computed but used only when
                            // App_MasterSettings_CalcAutoShiftAsPer is "ShiftEndTime".
                            double dff1 = CommonFunction.DateDiff(ralroNor.DateInterval.Minute, CalcAsPerEndTimePunch, EndTimeString);
                            // The absolute value makes a punch 20 minutes early score the same as
                            // one 20 minutes late.
                            ListDiff.Add(Math.Abs(App_MasterSettings_CalcAutoShiftAsPer == "ShiftEndTime" ? dff1 : dff));
                        }
                        // After a no-punch search, a best match further than 180 minutes away
                        // empties ListDiff, so the step below sets no shift.
                        if (ListDiff.Count > 0 && App_MasterSettings_CDiffDaySBeginInTime)
                        {
                            SelectedDiff = ListDiff.Min();
                            if (IsFName && SelectedDiff > 180) { ListDiff = new List<double>(); }
                        }
                        // The smallest score wins, and IndexOf returns its first occurrence, so on
                        // a tie the earlier row in Rows is chosen. For example, scores [45, 10,
                        // 50000] pick Rows[1]. For a flexi category nothing is set here.
                        if (ListDiff.Count > 0 && App_Category_FlexiShiftId == 0)
                        {
                            int index = 0;
                            SelectedDiff = ListDiff.Min();
                            index = ListDiff.IndexOf(SelectedDiff);
                            DataRow drS = Rows[index];
                            SetShiftParameterValue(drS, objAttendanceLogs);
                        }
                    }
                    else if (App_MasterSettings_ChpredayshiftForNS)
                    {
                        // When auto-shift matching does not run and this setting is on, the newest
                        // earlier attendance with ShiftId above 5 is reused, provided punches fall
                        // inside its window.
                        string AttendanceTable = "AttendanceLogs";
                        DateTime ProcessAttDate = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate);
                        if (!App_MasterSettings_IsSingleAttTable)
                        {
                            // Monthly tables are named from the month and year, so month 3 gives
                            // "AttendanceLogs_3_" followed by the year.
                            AttendanceTable = "AttendanceLogs_" + ProcessAttDate.Month + "_" + ProcessAttDate.Year;
                        }
                        string SelectQuery = "select top 1 ShiftId,BeginTime,EndTime from " + AttendanceTable + " where EmployeeId=" + objAttendanceLogs.EmployeeId + " and  ShiftId>5 and AttendanceDate<#" + objAttendanceLogs.ProcessAttDate + "# order by AttendanceDate desc";
                        // Oracle has no TOP, so the newest row is taken with ROWNUM over an
                        // ordered subquery.
                        if (eTimeMate.DatabaseGlobal.DatabaseType == "Oracle") { SelectQuery = "select ShiftId,BeginTime,EndTime from (select ShiftId,BeginTime,EndTime from " + AttendanceTable + " where EmployeeId=" + objAttendanceLogs.EmployeeId + " and  ShiftId>5 and AttendanceDate<TO_DATE('" + ProcessAttDate.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "','YYYY-MM-DD HH24:MI:SS') order by AttendanceDate desc) where ROWNUM <= 1"; }

                        DataTable dtloc = new DataTable(); DataGridDAL objLoc = new DataGridDAL();
                        dtloc = objLoc.getDataGridRecordsWithSQL(SelectQuery, "");
                        if (dtloc.Rows.Count > 0)
                        {
                            string ShiftIdLoc = dtloc.Rows[0]["ShiftId"].ToString();
                            string sBeginTimeLoc = dtloc.Rows[0]["BeginTime"].ToString();
                            string sEndTimeLoc = dtloc.Rows[0]["EndTime"].ToString();

                            var cls = new ShiftDAL();
                            int PunchEndDuration = cls.GetPunchEndDurationByShiftId(Convert.ToInt16(ShiftIdLoc), "");
                            string EndTimeLoc = Convert.ToDateTime(dtloc.Rows[0]["EndTime"]).AddMinutes(PunchEndDuration).ToString("HH:mm");

                            // The window runs from that shift's begin on the processing date to
                            // its end plus PunchEndDuration on the next day. This view is sorted
                            // by LogDate descending, unlike the others.
                            objAttCalculationPunchDataView = new DataView(Employee_DeviceLogsDetails, "LogDate > '" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + sBeginTimeLoc).ToString("yyyy-MM-dd HH:mm:ss") + "' and LogDate <='" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(1).ToString("yyyy-MM-dd") + " " + EndTimeLoc + "'", "LogDate desc", DataViewRowState.CurrentRows);
                            if (objAttCalculationPunchDataView.Count > 0)
                            {
                                DataRow locdataRow = Master_ShiftDetails.Select("ShiftId=" + ShiftIdLoc).FirstOrDefault();
                                SetShiftParameterValue(locdataRow, objAttendanceLogs);
                            }
                        }
                    }
                }
            }

            // Flexi settings are applied after whichever shift was chosen. They overwrite the
            // break and flexi fields but leave begin and end untouched.
            if (App_Category_FlexiShiftId > 0)
            {
                DataRow drsc = Master_ShiftDetails.Select("ShiftId=" + App_Category_FlexiShiftId).FirstOrDefault();
                if (drsc != null)
                {
                    // A null flag reads as false, and a null break window reads as 0 minutes.
                    App_Shift_IsFlexiShiftEndNextDay = drsc["IsFlexiShiftEndNextDay"] != DBNull.Value && Convert.ToBoolean(drsc["IsFlexiShiftEndNextDay"]) ? true : false;
                    App_Shift_FlexiShiftNextDayEndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drsc["FlexiShiftNextDayEndTime"].ToString());
                    App_Shift_Break1PunchBeginBefore = drsc["Break1PunchBeginBefore"] != DBNull.Value ? Convert.ToInt16(drsc["Break1PunchBeginBefore"]) : 0;
                    App_Shift_Break1PunchEndAfter = drsc["Break1PunchEndAfter"] != DBNull.Value ? Convert.ToInt16(drsc["Break1PunchEndAfter"]) : 0;
                    App_Shift_MinBreak1Duration = drsc["MinBreak1Duration"] != DBNull.Value ? Convert.ToInt16(drsc["MinBreak1Duration"]) : 0;

                    App_Shift_Break1 = Convert.ToBoolean(drsc["Break1"]);
                    App_Shift_Break2 = Convert.ToBoolean(drsc["Break2"]);
                    App_Shift_Break1BeginTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drsc["Break1BeginTime"].ToString());
                    App_Shift_Break1EndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drsc["Break1EndTime"].ToString());
                    App_Shift_Break2BeginTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drsc["Break2BeginTime"].ToString());
                    App_Shift_Break2EndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drsc["Break2EndTime"].ToString());
                    App_Shift_IsThirdFourthEarlyBy = drsc["IsThirdFourthEarlyBy"] != DBNull.Value && Convert.ToBoolean(drsc["IsThirdFourthEarlyBy"]) ? true : false;
                    // A missing time defaults to 23:59 on the processing date.
                    App_Shift_MarkhirdFourthEarlyByDayTime = (drsc["MarkhirdFourthEarlyByDayTime"] == DBNull.Value ? Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " 23:59") : Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + drsc["MarkhirdFourthEarlyByDayTime"].ToString()));
                }
            }

            // The record takes the resolved shift id, or the flexi id when the category has one.
            objAttendanceLogs.ShiftId = App_Shift_ShiftId;
            if (App_Category_FlexiShiftId > 0)
            {
                objAttendanceLogs.ShiftId = App_Category_FlexiShiftId;
            }

            // An end earlier than begin means the shift crosses midnight; for example, 22:00–06:00
            // ends at 06:00 on the next day.
            if (App_Shift_BeginTime > App_Shift_EndTime)
            {
                App_Shift_IsEndOnNextDay = true;
                App_Shift_EndTime = App_Shift_EndTime.AddDays(1);
            }
            // In per-shift window mode, a shift whose punch window opens on the previous day is
            // moved one day forward, matching how the search above shifted it.
            if (App_MasterSettings_CDiffDaySBeginInTime && App_Shift_BeginTime.Date != App_Shift_BeginTime.AddMinutes(-App_Shift_PunchBeginDuration).Date)
            {
                App_Shift_BeginTime = App_Shift_BeginTime.AddDays(1);
                App_Shift_EndTime = App_Shift_EndTime.AddDays(1);
            }
            else
            {
                // A padded end that lands on a later date also marks the shift as ending next day;
                // for example, an end at 23:30 plus a 60-minute window.
                if (App_Shift_IsPunchEndDuration)
                {
                    DateTime BeginDatetime = App_Shift_BeginTime;
                    if (App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration).Date > BeginDatetime.Date)
                    {
                        App_Shift_IsEndOnNextDay = true;
                    }
                }
                // Shifts without their own begin window take the master setting.
                if (!App_Shift_IsPunchBeginDuration) { App_Shift_PunchBeginDuration = App_MasterSettings_PunchBeginDuration; }
                if (App_Shift_IsPunchBeginDuration)
                {
                    if (objAttCalculationPunchDataView.Count > 0)
                    {
                        // Punches earlier than begin minus the window are dropped; later punches
                        // are kept.
                        objAttCalculationPunchDataView = new DataView(objAttCalculationPunchDataView.ToTable(), "LogDate>='" + App_Shift_BeginTime.AddMinutes(-App_Shift_PunchBeginDuration).ToString("yyyy-MM-dd HH:mm:ss") + "'", "LogDate asc", DataViewRowState.CurrentRows);
                    }
                }
            }
            // Breaks that cross midnight end on the next day.
            if (App_Shift_Break1BeginTime > App_Shift_Break1EndTime) { App_Shift_Break1EndTime = App_Shift_Break1EndTime.AddDays(1); }
            if (App_Shift_Break2BeginTime > App_Shift_Break2EndTime) { App_Shift_Break2EndTime = App_Shift_Break2EndTime.AddDays(1); }

            // Only the clock time of the padded end is kept and placed on the processing date. So
            // 23:30 plus 60 minutes becomes 00:30 on the same date, compares below begin, and sets
            // the next-day flag.
            DateTime AttEndTime = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + App_Shift_EndTime.AddMinutes(App_Shift_PunchEndDuration).ToString("HH:mm"));
            if (App_Shift_BeginTime > AttEndTime)
            {
                App_Shift_IsEndOnNextDay = true;
            }

            // A weekly off with no punches gets ShiftId 1 and skips the remaining checks.
            if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && objAttCalculationPunchDataView.Count == 0)
            {
                objAttendanceLogs.ShiftId = 1; return;
            }
            else if (objAttendanceLogs.ShiftId == 1 && objAttCalculationPunchDataView.Count > 0)
            {
                // A record that carries ShiftId 1 but has punches is handed to the weekly-off and
                // holiday auto-shift routine.
                GetEmployeeAutoShiftOnWeeklyOff_Holiday(objAttendanceLogs);
                return;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.Holiday) || Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday))
            {
                // Holidays and restricted holidays with no punches get ShiftId 4. When punches
                // exist, they fall through to the check below.
                if (objAttCalculationPunchDataView.Count == 0)
                {
                    objAttendanceLogs.ShiftId = 4;
                    return;
                }
            }
            // A record with ShiftId 4 and punches is likewise passed to the weekly-off and holiday
            // auto-shift routine.
            if (objAttendanceLogs.ShiftId == 4 && objAttCalculationPunchDataView.Count > 0)
            {
                GetEmployeeAutoShiftOnWeeklyOff_Holiday(objAttendanceLogs);
            }
        }
    }
}
