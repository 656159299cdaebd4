/*
 * Recalculates attendance for one employee over an inclusive date range.
 * CalculateEmployeeAttendance first loads the employee row and copies its category's settings into
 * the shared App_Employee_* and App_Category_* fields. It then builds per-employee tables
 * (Employee_*) from master tables and from database queries for shifts, special entries, leaves,
 * comp-off data, preserved attendance and daily LOP settings. If the category asks for it, it
 * thins out device punches that fall too close together. Only after all of this shared state is
 * set does it walk the range day by day: days outside the employee's active period have their
 * stored records deleted, and the other days go to CalculateAttendanceByEmployeeId, which shares
 * the same instance fields and tables.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, System.IDisposable
    {
        #region "Attendance Calculation All Employee"
        /// <summary>
        /// Calculate employee attendance for between date 
        /// </summary>
        /// <param name="FromDate">YYYY-MM-DD</param>
        /// <param name="ToDate">YYYY-MM-DD</param>
        public void CalculateEmployeeAttendance(string FromDate, string ToDate, string EmployeeId,
            bool IsFullAttRecalculation = false)
        {
            // When App_MasterSettings_IsCloudApp is 0, IsFullAttRecalculation is forced to true
            // whatever the caller passed; any other value keeps the caller's argument.
            if (App_MasterSettings_IsCloudApp == 0)
            {
                IsFullAttRecalculation = true;
            }
            // Restores the base minimum punch gap from App_MasterSettings_MinDiffBetweenTwoPunch2
            // on every call. The category block further down may overwrite
            // App_MasterSettings_MinDiffBetweenTwoPunch with a category-specific value, and that
            // field lives on the instance. Without this reset, a value set for an earlier employee
            // would carry over to the next call on the same object.
            App_MasterSettings_MinDiffBetweenTwoPunch = App_MasterSettings_MinDiffBetweenTwoPunch2;
            // These fixed "Enter ..." strings are progress markers in the log, showing how far a
            // run got before it stopped.
            WriteLog("Enter 111110");
            // One DataGridDAL instance serves every SELECT in the method. The deletes go through
            // eTime_ExecuteNonQuery instead.
            DataGridDAL helper = new DataGridDAL();

            long parsedEmployeeId;
            // EmployeeId arrives as text and is spliced into every SQL string and DataTable filter
            // below, so it is parsed first. NumberStyles.Integer allows surrounding whitespace and
            // a leading sign, and the invariant culture keeps the result the same on any machine.
            if (!long.TryParse(EmployeeId, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedEmployeeId))
            {
                // A non-numeric id leaves before any query or log write, so nothing is
                // recalculated and DispostEmployeeDataTables is not called.
                return;
            }
            // Rewrites the id in canonical invariant form before it is used anywhere. For example,
            // " +0042 " parses to 42 and becomes "42", and "-7" stays "-7". This keeps every later
            // query and filter using the same digits.
            EmployeeId = parsedEmployeeId.ToString(CultureInfo.InvariantCulture);

            // dt receives the single employee row. It is disposed only on the path where the row
            // is found.
            DataTable dt = new DataTable();
            // DOR, DOJ and RecordStatus are not used in the settings block. They are read inside
            // the day loop to decide which days fall outside the employee's active period.
            string strSelect = "select EmployeeName,EmployeeCode,EmployeeCodeInDevice,CategoryId,CompanyId,DepartmentId,ShiftRotationMasterId,"
                + "HolidayGroup,ShiftGroupId,ShiftPatternAssignedOn,DOR,DOJ,RecordStatus from employees where EmployeeId=" + EmployeeId;
            // getDataGridRecordsWithSQL fills dt through its ref argument. If several rows come
            // back, only the first one is used.
            helper.getDataGridRecordsWithSQL(strSelect, ref dt);
            objEmployeeDataRow = null;
            // objEmployeeDataRow is an instance field, so it is cleared first. It stays null when
            // the query returns no rows, which sends control to the early return at the end of the
            // method.
            objEmployeeDataRow = dt.Rows.Count > 0 ? dt.Rows[0] : null;
            WriteLog("Enter 11111");
            // Every loading step and the whole day loop depend on this employee row. Without a
            // row, the method returns without touching any Employee_* table.
            if (objEmployeeDataRow != null)
            {
                // A null CategoryId becomes 0. That value is then used both as
                // App_Employee_CategoryId and as the key for the category lookup and the daily LOP
                // filter.
                int CategoryId = objEmployeeDataRow["CategoryId"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(objEmployeeDataRow["CategoryId"]);
                App_Employee_CategoryId = CategoryId;
                App_Employee_CompanyId = objEmployeeDataRow["CompanyId"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(objEmployeeDataRow["CompanyId"]);
                // Convert.ToString turns DBNull into an empty string, so this field needs no
                // explicit null check.
                App_Employee_EmployeeCodeInDevice =
                    System.Convert.ToString(objEmployeeDataRow["EmployeeCodeInDevice"]);
                App_Employee_DepartmentId = objEmployeeDataRow["DepartmentId"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(objEmployeeDataRow["DepartmentId"]);
                App_Employee_ShiftRotationMasterId = objEmployeeDataRow["ShiftRotationMasterId"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(objEmployeeDataRow["ShiftRotationMasterId"]);
                App_Employee_HolidayGroup = objEmployeeDataRow["HolidayGroup"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(objEmployeeDataRow["HolidayGroup"]);
                App_Employee_ShiftGroupId = objEmployeeDataRow["ShiftGroupId"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(objEmployeeDataRow["ShiftGroupId"]);
                // A null ShiftPatternAssignedOn is replaced by a fixed early date parsed from a
                // literal. This way the field always holds a valid DateTime.
                App_Employee_ShiftPatternAssignedOn = objEmployeeDataRow["ShiftPatternAssignedOn"] == System.DBNull.Value ? System.Convert.ToDateTime("1900-01-01") : System.Convert.ToDateTime(objEmployeeDataRow["ShiftPatternAssignedOn"]);
                // Name and code fall back to an empty string when null, matching what
                // EmployeeCodeInDevice gets through Convert.ToString.
                App_Employee_EmployeeName = objEmployeeDataRow["EmployeeName"] == System.DBNull.Value ? "" : System.Convert.ToString(objEmployeeDataRow["EmployeeName"]); ;
                App_Employee_EmployeeCode = objEmployeeDataRow["EmployeeCode"] == System.DBNull.Value ? "" : System.Convert.ToString(objEmployeeDataRow["EmployeeCode"]); ;

                // Takes the first category row whose CategoryId matches. If no row matches,
                // including when the category is 0 and no row has that id, the whole block is
                // skipped. In that case every App_Category_* field keeps whatever value it already
                // held on this instance, from an earlier call or from its initial value.
                DataRow cateDataRow = Master_CategoryDetails.Select("CategoryId=" + CategoryId).FirstOrDefault();

                if (cateDataRow != null)
                {
                    App_Employee_CategoryId = CategoryId;
                    // Integer settings follow one rule throughout this block: DBNull reads as 0,
                    // and any other value goes through Convert.ToInt32, which throws if the stored
                    // value cannot convert.
                    App_Category_MinOT = (cateDataRow["MinOT"] == System.DBNull.Value ? 0 : System.Convert.ToInt32((cateDataRow["MinOT"])));
                    // Most boolean settings read DBNull as false, so an unset column turns the
                    // option off.
                    App_Category_IsMaxOT = cateDataRow["IsMaxOT"] == System.DBNull.Value ? false : System.Convert.ToBoolean(cateDataRow["IsMaxOT"]);
                    // The "? true : false" only repeats the condition's own value. The result is
                    // true only when the column is non-null and true.
                    App_Category_SetMissedPunchStatus = cateDataRow["IsSetMissedPunchStatus"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsSetMissedPunchStatus"])
                        ? true
                        : false;
                    App_Category_SetMEStatus = cateDataRow["IsSetMEStatus"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsSetMEStatus"])
                        ? true
                        : false;
                    // This flag uses the opposite default. The inner test is true only for a
                    // stored false, and the outer "!" flips it. So a stored false gives false, a
                    // stored true gives true, and DBNull gives true.
                    App_Category_IsConMissPunchInPrAb = !(cateDataRow["IsConMissPunchInPrAb"] != System.DBNull.Value &&
                                                          !System.Convert.ToBoolean(cateDataRow["IsConMissPunchInPrAb"]));
                    App_Category_IsCheckTillLastOut = cateDataRow["IsCheckTillLastOut"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsCheckTillLastOut"])
                        ? true
                        : false;
                    App_Category_IsConLeaveInSandwitch = cateDataRow["IsConLeaveInSandwitch"] != System.DBNull.Value
                                                         && System.Convert.ToBoolean(cateDataRow["IsConLeaveInSandwitch"]);
                    App_Category_IsConIntrPunchInBreak = cateDataRow["IsConIntrPunchInBreak"] != System.DBNull.Value
                                                         && System.Convert.ToBoolean(cateDataRow["IsConIntrPunchInBreak"]);
                    App_Category_IsMarkFullAInFullP = cateDataRow["IsMarkFullAInFullP"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsMarkFullAInFullP"]);
                    // The outer Convert.ToInt32 receives an int that is already converted, so it
                    // leaves the value unchanged. A null MaxOT still reads as 0.
                    App_Category_MaxOT = System.Convert.ToInt32(cateDataRow["MaxOT"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(cateDataRow["MaxOT"]));
                    App_Category_MaxProductionIncentive =
                        System.Convert.ToInt32(cateDataRow["MaxProductionIncentive"] == System.DBNull.Value
                            ? 0
                            : System.Convert.ToInt32(cateDataRow["MaxProductionIncentive"]));
                    // Late-coming and early-going grace times default to 0 when null.
                    App_Category_GraceTimeForLateComing = cateDataRow["GraceTimeForLateComing"] == System.DBNull.Value ? 0
                        : System.Convert.ToInt32(cateDataRow["GraceTimeForLateComing"]);

                    App_Category_GracetimeForEarlyGoing = cateDataRow["GracetimeForEarlyGoing"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["GracetimeForEarlyGoing"]);

                    // The full-day and partial-day pairs pair a boolean switch with a minute
                    // threshold. A null switch reads as off and a null threshold as 0, so a
                    // missing row value never enables a rule.
                    App_Category_IsCalculateHalfForLessWorkDuration = cateDataRow["IsCHalfForLessD"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsCHalfForLessD"]);
                    App_Category_CalculateHalfForLessWorkDurationMins = cateDataRow["CHalfForLessDMins"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(cateDataRow["CHalfForLessDMins"]);
                    App_Category_IsCalculateAbsentWorkdurationisLessThan = cateDataRow["IsCAbsentDisLessThan"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsCAbsentDisLessThan"]);
                    App_Category_CalculateAbsentWorkdurationisLessThanMins = cateDataRow["CAbsentDisLessThanMins"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(cateDataRow["CAbsentDisLessThanMins"]);
                    App_Category_CalThreeFourLessDurationMins = cateDataRow["CalThreeFourLessDurationMins"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(cateDataRow["CalThreeFourLessDurationMins"]);
                    App_Category_ShortLeaveDurationMins = cateDataRow["ShortLeaveDuration"] == System.DBNull.Value
                        ? 0 : System.Convert.ToInt32(cateDataRow["ShortLeaveDuration"]);

                    // The "_P" columns hold the partial-day variants of the half-day and absent
                    // thresholds read just above. They use the same null defaults.
                    App_Category_IsCalculateHalfForLessWorkDuration_PartialDay = cateDataRow["IsCHalfForLessD_P"] !=
                                                                                 System.DBNull.Value &&
                                                                                 System.Convert.ToBoolean(
                                                                                     cateDataRow["IsCHalfForLessD_P"]);
                    App_Category_CalculateHalfForLessWorkDurationMins_PartialDay = cateDataRow["CHalfForLessDMins_P"] ==
                                                                                   System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["CHalfForLessDMins_P"]);
                    App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay =
                        cateDataRow["IsCAbsentDisLessThan_P"] != System.DBNull.Value &&
                        System.Convert.ToBoolean(cateDataRow["IsCAbsentDisLessThan_P"]);
                    App_Category_IsCalThreeFourForLessDuration = cateDataRow["IsCalThreeFourForLessDuration"] !=
                                                                 System.DBNull.Value &&
                                                                 System.Convert.ToBoolean(
                                                                     cateDataRow["IsCalThreeFourForLessDuration"]);
                    App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay =
                        cateDataRow["CAbsentDisLessThanMins_P"] == System.DBNull.Value
                            ? 0
                            : System.Convert.ToInt32(cateDataRow["CAbsentDisLessThanMins_P"]);
                    // The two quarter-duration settings are read inside a try whose catch discards
                    // any exception. If the first read throws, for example because the column is
                    // missing from the category table, neither field changes. If only the second
                    // read throws, the first has already been assigned. In both cases the rest of
                    // the block still runs.
                    try
                    {
                        App_Category_CalculateQuarterAbsentForLessWorkDurationMins =
                            cateDataRow["CalQuarterForLessDurMins"] == System.DBNull.Value
                                ? 0
                                : System.Convert.ToInt32(cateDataRow["CalQuarterForLessDurMins"]);
                        App_Category_IsCalculateQuarterAbsentForLessWorkDuration =
                            cateDataRow["IsCaleQuarterLessDuration"] != System.DBNull.Value &&
                            System.Convert.ToBoolean(cateDataRow["IsCaleQuarterLessDuration"]);
                    }
                    catch (Exception e)
                    {
                    }

                    // LateDay follows the same null-to-0 rule, with a redundant outer
                    // Convert.ToInt32.
                    App_Category_LateDay =
                        System.Convert.ToInt32(cateDataRow["LateDay"] == System.DBNull.Value
                                               ? 0
                                               : System.Convert.ToInt32(cateDataRow["LateDay"]));

                    App_Category_MarkHalfDay_LateByMins = cateDataRow["MarkHalfDay_LateByMins"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["MarkHalfDay_LateByMins"]);

                    App_Category_MarkHalfDay_EarlyGoing = cateDataRow["MarkHalfDay_EarlyGoing"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["MarkHalfDay_EarlyGoing"]);

                    // The punch-selection switches below all read DBNull as false.
                    App_Category_IsConsiderFirstAndLastPunch =
                        cateDataRow["IsConsiderFirstAndLastPunch"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsConsiderFirstAndLastPunch"]);


                    // This is another inverted default: IsCheckMissPunchForAll is true when null
                    // and false only when the stored value is false.
                    App_Category_IsCheckMissPunchForAll =
                        !(cateDataRow["IsCheckMissPunchForAll"] != System.DBNull.Value && !System.Convert.ToBoolean(cateDataRow["IsCheckMissPunchForAll"]));

                    App_Category_IsNeglectLastInPunch =
                        cateDataRow["IsNeglectLastInPunch"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsNeglectLastInPunch"]);

                    App_Category_IsConsiderEarlyComingPunch =
                        cateDataRow["IsConsiderEarlyComingPunch"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsConsiderEarlyComingPunch"]);

                    App_Category_IsConsiderLateGoingPunch =
                        cateDataRow["IsConsiderLateGoingPunch"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsConsiderLateGoingPunch"]);

                    // When set, break hours are deducted from work duration. A null value leaves
                    // the deduction off.
                    App_Category_IsDeductBreakHourFromWorkDuration =
                        cateDataRow["IsDeductBreakHourFromD"] != System.DBNull.Value &&
                        System.Convert.ToBoolean(cateDataRow["IsDeductBreakHourFromD"]);
                    App_Category_IsPrefixMarkWOAndHAbsent = cateDataRow["IsPrefixMarkWOAndHAbsent"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsPrefixMarkWOAndHAbsent"]);
                    App_Category_IsSuffixMarkWOAndHAbsent = cateDataRow["IsSuffixMarkWOAndHAbsent"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsSuffixMarkWOAndHAbsent"]);

                    App_Category_IsBothMarkWOAndHAbsent = cateDataRow["IsBothMarkWOAndHAbsent"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsBothMarkWOAndHAbsent"]);

                    App_Category_IsMark = cateDataRow["IsMark"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsMark"]);

                    App_Category_IsMarkHalfDay_LateBy = cateDataRow["IsMarkHalfDay_LateBy"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsMarkHalfDay_LateBy"]);

                    App_Category_IsMarkHalfDay_EarlyGoing = cateDataRow["IsMarkHalfDay_EarlyGoing"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsMarkHalfDay_EarlyGoing"]);

                    App_Category_ConsiderWP_HPInOT = cateDataRow["ConsiderWP_HPInOT"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["ConsiderWP_HPInOT"]);
                    App_Category_IsDeductBreakDuInOTWOHP = cateDataRow["IsDeductBreakDuInOTWOHP"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsDeductBreakDuInOTWOHP"]);
                    App_Category_IsCalLateEarlyForAbsent =
                        cateDataRow["IsCalLateEarlyForAbsent"] != System.DBNull.Value &&
                        System.Convert.ToBoolean(cateDataRow["IsCalLateEarlyForAbsent"]);
                    App_Category_IsCalLateEarlyForHalfPresent =
                        cateDataRow["IsCalLateEarlyForHalfPresent"] != System.DBNull.Value &&
                        System.Convert.ToBoolean(cateDataRow["IsCalLateEarlyForHalfPresent"]);
                    App_Category_IsMarkWOPHOP = cateDataRow["IsMarkWOPHOP"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsMarkWOPHOP"]);
                    App_Category_IsMarkLaEaInWOHO = cateDataRow["IsMarkLaEaInWOHO"] != System.DBNull.Value &&
                                                    System.Convert.ToBoolean(cateDataRow["IsMarkLaEaInWOHO"]);

                    // Calling ToString on DBNull yields an empty string, so a null OTFormula
                    // becomes "" rather than a named default like the two formulas below.
                    App_Category_OTFormula = cateDataRow["OTFormula"].ToString();
                    // Unlike OTFormula, the work-duration and total-duration formulas fall back to
                    // fixed text when null. The text is stored exactly as written, so any code
                    // that compares these fields sees the same strings as a configured value.
                    App_Category_WorkDurationFormula =
                        (cateDataRow["WorkDurationFormula"] == System.DBNull.Value
                            ? "Within Shift Worked Duration"
                            : cateDataRow["WorkDurationFormula"].ToString());
                    App_Category_TotalDurationFormula = (cateDataRow["TotalDurationFormula"] == System.DBNull.Value
                        ? "WorkDuration+OT"
                        : cateDataRow["TotalDurationFormula"].ToString());
                    // The two weekly-off switches read DBNull as false. Their day names below are
                    // read with ToString, so null days become empty strings.
                    App_Category_IsWeeklyOff1 = cateDataRow["IsWeeklyOff1"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsWeeklyOff1"]);
                    App_Category_IsWeeklyOff2 = cateDataRow["IsWeeklyOff2"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsWeeklyOff2"]);
                    // WeeklyOff1Day, WeeklyOff2Day, WeeklyOff2days, AbsentType and ForSinglePunch
                    // all use ToString, so null gives an empty string with no named default.
                    App_Category_WeeklyOff1Day = cateDataRow["WeeklyOff1Day"].ToString();
                    App_Category_WeeklyOff2Day = cateDataRow["WeeklyOff2Day"].ToString();
                    App_Category_WeeklyOff2days = cateDataRow["WeeklyOff2days"].ToString();
                    App_Category_AbsentType = cateDataRow["AbsentType"].ToString();
                    App_Category_ForSinglePunch = cateDataRow["ForSinglePunch"].ToString();
                    // The deduction-size texts default to "Half Day" when null. The
                    // absent-deduction pair further down defaults to "Full Day" instead.
                    App_Category_DeductContiLateLeaveDay = cateDataRow["DeductContiLateLeaveDay"] == System.DBNull.Value
                        ? "Half Day"
                        : System.Convert.ToString(cateDataRow["DeductContiLateLeaveDay"]);
                    // A null recurring type becomes "Daily Basis".
                    App_Category_LateEarlyRecurringType = cateDataRow["LateEarlyRecurringType"] == System.DBNull.Value
                        ? "Daily Basis"
                        : System.Convert.ToString(cateDataRow["LateEarlyRecurringType"]);


                    App_Category_DeductLateByLeaveDay = cateDataRow["DeductLateByLeaveDay"] == System.DBNull.Value
                        ? "Half Day"
                        : System.Convert.ToString(cateDataRow["DeductLateByLeaveDay"]);
                    App_Category_DeductEarlyByLeaveDay = cateDataRow["DeductEarlyByLeaveDay"] == System.DBNull.Value
                        ? "Half Day"
                        : System.Convert.ToString(cateDataRow["DeductEarlyByLeaveDay"]);

                    // Both absent-leave deduction texts default to "Full Day" when null.
                    App_Category_AbsentLeaveDuductionType =
                        cateDataRow["AbsentLeaveDuductionType"] == System.DBNull.Value
                            ? "Full Day"
                            : System.Convert.ToString(cateDataRow["AbsentLeaveDuductionType"]);
                    App_Category_AbsentLeaveDuductionFor =
                        cateDataRow["AbsentLeaveDuductionFor"] == System.DBNull.Value
                            ? "Full Day"
                            : System.Convert.ToString(cateDataRow["AbsentLeaveDuductionFor"]);

                    #region Waiting Status

                    // These minute values and the rounding and weekly-off limits below use
                    // Convert.ToInt16. A stored value above 32767 or below -32768 throws
                    // OverflowException instead of being read.
                    App_Category_P1P2_HalfDayMins = cateDataRow["P1P2_HalfDayMins"] != System.DBNull.Value
                        ? System.Convert.ToInt16(cateDataRow["P1P2_HalfDayMins"])
                        : 0;
                    App_Category_P1P2_FullDayMins = cateDataRow["P1P2_FullDayMins"] != System.DBNull.Value
                        ? System.Convert.ToInt16(cateDataRow["P1P2_FullDayMins"])
                        : 0;

                    #endregion Waiting Status

                    #region Comp Off Settings

                    // Comp-off thresholds are read here, but the comp-off request tables later in
                    // the method are loaded only when App_Category_IsAutoGrantCompOff is true.
                    App_Category_IsCalculateHalfCompOff = cateDataRow["IsCalculateHalfCompOff"] != System.DBNull.Value &&
                                                          System.Convert.ToBoolean(cateDataRow["IsCalculateHalfCompOff"]);
                    App_Category_IsCalculateNoCompOff = cateDataRow["IsCalculateNoCompOff"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsCalculateNoCompOff"]);
                    App_Category_CalculateHalfCompOffMins = cateDataRow["CalculateHalfCompOffMins"] ==
                                                            System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["CalculateHalfCompOffMins"]);
                    App_Category_CalculateNoCompOffMins = cateDataRow["CalculateNoCompOffMins"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["CalculateNoCompOffMins"]);

                    // The three rounding switches are read independently. Nothing here stops more
                    // than one of them from being true at once.
                    App_Category_IsRoundOTtoNearestHour = cateDataRow["IsRoundOTtoNearestHour"] != System.DBNull.Value &&
                                                          System.Convert.ToBoolean(cateDataRow["IsRoundOTtoNearestHour"]);
                    App_Category_IsRoundDownOTtoNearestHour = cateDataRow["IsRoundDownOTtoNearestHour"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsRoundDownOTtoNearestHour"]);
                    App_Category_IsRoundOTtoNearest = cateDataRow["IsRoundOTtoNearest"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsRoundOTtoNearest"]);
                    // RoundOTtoNearestMins is an Int16 read with a 0 default, like the values in
                    // the waiting-status region.
                    App_Category_RoundOTtoNearestMins = cateDataRow["RoundOTtoNearestMins"] != System.DBNull.Value
                        ? System.Convert.ToInt16(cateDataRow["RoundOTtoNearestMins"])
                        : 0;
                    App_Category_CalHalfCompOffNormalOTMins = cateDataRow["CalHalfCompOffNormalOTMins"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["CalHalfCompOffNormalOTMins"]);
                    App_Category_CalNoCompOffNormalOTMins = cateDataRow["CalNoCompOffNormalOTMins"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["CalNoCompOffNormalOTMins"]);
                    App_Category_IsCalHalfCompOffNormalOT = cateDataRow["IsCalHalfCompOffNormalOT"] !=
                                                            System.DBNull.Value &&
                                                            System.Convert.ToBoolean(
                                                                cateDataRow["IsCalHalfCompOffNormalOT"]);
                    App_Category_IsCalNoCompOffNormalOT = cateDataRow["IsCalNoCompOffNormalOT"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsCalNoCompOffNormalOT"]);
                    App_Category_IsAutoGrantCompOff = cateDataRow["IsAutoGrantCompOff"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsAutoGrantCompOff"]);

                    #endregion Comp Off Settings

                    #region Late Early Deduction Settings

                    // The late/early deduction switches below all read DBNull as false, so an
                    // unconfigured category deducts nothing.
                    App_Category_IsDeductCon_Le_Ab_LateByDays =
                        cateDataRow["IsDeductCon_Le_Ab_LateByDays"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDeductCon_Le_Ab_LateByDays"]);
                    App_Category_IsDeduct_Le_Ab_LateByMins = cateDataRow["IsDeduct_Le_Ab_LateByMins"] !=
                                                             System.DBNull.Value
                                                             && System.Convert.ToBoolean(
                                                                 cateDataRow["IsDeduct_Le_Ab_LateByMins"]);
                    App_Category_IsDeduct_Le_Ab_EarlByMins =
                        cateDataRow["IsDeduct_Le_Ab_EarlByMins"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDeduct_Le_Ab_EarlByMins"]);
                    App_Category_IsPerformSameConsecutiveLate =
                        cateDataRow["IsPerformSameConsecutiveLate"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsPerformSameConsecutiveLate"]);
                    // The recurring late and early absent values are read as doubles, so
                    // fractional amounts are kept. Null gives 0.
                    App_Category_RecurringLateAbsentValue = cateDataRow["RecurringLateAbsentValue"] == System.DBNull.Value ? 0 : System.Convert.ToDouble(cateDataRow["RecurringLateAbsentValue"]);
                    App_Category_RecurringEarlyAbsentValue = cateDataRow["RecurringEarlyAbsentValue"] == System.DBNull.Value ? 0 : System.Convert.ToDouble(cateDataRow["RecurringEarlyAbsentValue"]);
                    App_Category_IsPerformSameConsecutiveEarly = cateDataRow["IsPerformSameConsecutiveEarly"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsPerformSameConsecutiveEarly"]);
                    App_Category_IsDeductContiLateLeave = cateDataRow["IsDeductContiLateLeave"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsDeductContiLateLeave"]);
                    App_Category_IsDeductLateByLeave =
                        cateDataRow["IsDeductLateByLeave"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsDeductLateByLeave"]);
                    App_Category_IsDeductEarlyByLeave = cateDataRow["IsDeductEarlyByLeave"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsDeductEarlyByLeave"]);
                    App_Category_IsAdjustLateComWithEarly = cateDataRow["IsAdjustLateComWithEarly"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsAdjustLateComWithEarly"]);
                    App_Category_IsContiLateByWithEarlyBy = cateDataRow["IsContiLateByWithEarlyBy"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsContiLateByWithEarlyBy"]);
                    // Same inverted default as above: DBNull gives true, and only a stored false
                    // gives false.
                    App_Category_IsMarkWOAHOAforLDur =
                        !(cateDataRow["IsMarkWOAHOAforLDur"] != System.DBNull.Value &&
                          !System.Convert.ToBoolean(cateDataRow["IsMarkWOAHOAforLDur"]));
                    // IsUseHHmmss is also true when the column is null.
                    App_Category_IsUseHHmmss =
                        !(cateDataRow["IsUseHHmmss"] != System.DBNull.Value &&
                          !System.Convert.ToBoolean(cateDataRow["IsUseHHmmss"]));

                    App_Category_IsLateEarlyInStatus =
                        cateDataRow["IsLateEarlyInStatus"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsLateEarlyInStatus"]);
                    App_Category_IsForwardContiLateNextMonth =
                        cateDataRow["IsForwardContiLateNextMonth"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsForwardContiLateNextMonth"]);

                    App_Category_IsDSameDayForCLate =
                        cateDataRow["IsDSameDayForCLate"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDSameDayForCLate"]);

                    App_Category_IsMarkLateEarlyOnWo =
                        cateDataRow["IsMarkLateEarlyOnWo"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsMarkLateEarlyOnWo"]);

                    // The numbered Type1/Type2/Type3 columns of each deduction family are read as
                    // integers with a 0 default when null.
                    App_Category_DeductContiLateLeaveType1 = cateDataRow["DeductContiLateLeaveType1"] ==
                                                              System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductContiLateLeaveType1"]);
                    App_Category_DeductContiLateLeaveType2 = cateDataRow["DeductContiLateLeaveType2"] ==
                                                              System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductContiLateLeaveType2"]);
                    App_Category_DeductContiLateLeaveType3 = cateDataRow["DeductContiLateLeaveType3"] ==
                                                              System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductContiLateLeaveType3"]);
                    App_Category_DeductContiLateLeaveLateFor = cateDataRow["DeductContiLateLeaveLateFor"] ==
                                                                System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductContiLateLeaveLateFor"]);
                    App_Category_DeductLateByLeaveType1 = cateDataRow["DeductLateByLeaveType1"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductLateByLeaveType1"]);
                    App_Category_DeductLateByLeaveType2 = cateDataRow["DeductLateByLeaveType2"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductLateByLeaveType2"]);
                    App_Category_CalculateNoCompOffMins = cateDataRow["CalculateNoCompOffMins"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["CalculateNoCompOffMins"]);
                    App_Category_DeductLateByLeaveType3 = cateDataRow["DeductLateByLeaveType3"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductLateByLeaveType3"]);
                    App_Category_DeductLateByLeaveLateFor = cateDataRow["DeductLateByLeaveLateFor"] ==
                                                            System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductLateByLeaveLateFor"]);
                    App_Category_DeductEarlyByLeaveType1 = cateDataRow["DeductEarlyByLeaveType1"] ==
                                                           System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductEarlyByLeaveType1"]);

                    // FlexiShiftId defaults to 0 when null.
                    App_Category_FlexiShiftId = cateDataRow["FlexiShiftId"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["FlexiShiftId"]);
                    App_Category_DeductSinglePunchLeaveType1 = cateDataRow["DeductSinglePunchLeaveType1"] ==
                                                               System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductSinglePunchLeaveType1"]);
                    App_Category_DeductSinglePunchLeaveType2 = cateDataRow["DeductSinglePunchLeaveType2"] ==
                                                               System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductSinglePunchLeaveType2"]);
                    App_Category_DeductSinglePunchLeaveType3 = cateDataRow["DeductSinglePunchLeaveType3"] ==
                                                               System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductSinglePunchLeaveType3"]);
                    // The single-punch deduction size defaults to "Half Day", like the other
                    // deduction-day texts.
                    App_Category_DeductSinglePunchLeaveDay = cateDataRow["DeductSinglePunchLeaveDay"] == System.DBNull.Value
                        ? "Half Day"
                        : System.Convert.ToString(cateDataRow["DeductSinglePunchLeaveDay"]);
                    App_Category_IsDeductLeaveWhenSinglePunch =
                        cateDataRow["IsDeductLeaveWhenSinglePunch"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDeductLeaveWhenSinglePunch"]);
                    App_Category_DeductLessDurationLeaveType1 = cateDataRow["DeductLessDurationLeaveType1"] ==
                                                                System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductLessDurationLeaveType1"]);
                    App_Category_DeductLessDurationLeaveType2 = cateDataRow["DeductLessDurationLeaveType2"] ==
                                                                System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductLessDurationLeaveType2"]);
                    App_Category_DeductLessDurationLeaveType3 = cateDataRow["DeductLessDurationLeaveType3"] ==
                                                                System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductLessDurationLeaveType3"]);
                    App_Category_IsDeductLeaveWhenLessDurarion =
                        cateDataRow["IsDeductLeaveWhenLessDurarion"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDeductLeaveWhenLessDurarion"]);
                    App_Category_IsDeductLeaveForZeroDuration =
                        cateDataRow["IsDeductLeaveForZeroDuration"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDeductLeaveForZeroDuration"]);
                    // The three absent-leave deduction integers default to 0 when null.
                    App_Category_AbsentLeaveDuduction1 = cateDataRow["AbsentLeaveDuduction1"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["AbsentLeaveDuduction1"]);
                    App_Category_AbsentLeaveDuduction2 = cateDataRow["AbsentLeaveDuduction2"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["AbsentLeaveDuduction2"]);
                    App_Category_AbsentLeaveDuduction3 = cateDataRow["AbsentLeaveDuduction3"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["AbsentLeaveDuduction3"]);

                    App_Category_DeductEarlyByLeaveType2 = cateDataRow["DeductEarlyByLeaveType2"] ==
                                                           System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductEarlyByLeaveType2"]);


                    App_Category_CalHalfCompOffNormalOTMins = cateDataRow["CalHalfCompOffNormalOTMins"] ==
                                                              System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["CalHalfCompOffNormalOTMins"]);
                    App_Category_CalNoCompOffNormalOTMins = cateDataRow["CalNoCompOffNormalOTMins"] == System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["CalNoCompOffNormalOTMins"]);

                    App_Category_DeductEarlyByLeaveType3 = cateDataRow["DeductEarlyByLeaveType3"] ==
                                                           System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductEarlyByLeaveType3"]);
                    App_Category_DeductEarlyByLeaveEarlyFor = cateDataRow["DeductEarlyByLeaveEarlyFor"] ==
                                                              System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductEarlyByLeaveEarlyFor"]);
                    App_Category_AdjustLateComWithEarlyDays =
                        cateDataRow["AdjustLateComWithEarlyDays"] == System.DBNull.Value
                            ? 0
                            : System.Convert.ToInt32(cateDataRow["AdjustLateComWithEarlyDays"]);
                    App_Category_IsDeductCon_Le_Ab_EarlyByDays =
                        cateDataRow["IsDeductCon_Le_Ab_EarlyByDays"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDeductCon_Le_Ab_EarlyByDays"]);
                    App_Category_IsMarkConEarly = cateDataRow["IsMarkConEarly"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsMarkConEarly"]);
                    App_Category_IsDeductContiEarlyLeave =
                        cateDataRow["IsDeductContiEarlyLeave"] != System.DBNull.Value &&
                        System.Convert.ToBoolean(cateDataRow["IsDeductContiEarlyLeave"]);
                    App_Category_IsMoreThan24Hours =
                        cateDataRow["IsMoreThan24Hours"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsMoreThan24Hours"]);

                    // The consecutive-early absent type defaults to "Half Day" when null.
                    App_Category_AbsentTypeConEarly = cateDataRow["AbsentTypeConEarly"] == System.DBNull.Value
                        ? "Half Day"
                        : System.Convert.ToString(cateDataRow["AbsentTypeConEarly"]);
                    // ConEarlyDay is the one integer setting in this block that defaults to 1
                    // instead of 0 when null.
                    App_Category_ConEarlyDay = cateDataRow["ConEarlyDay"] == System.DBNull.Value
                        ? 1
                        : System.Convert.ToInt32(cateDataRow["ConEarlyDay"]);

                    // The category's ShiftId defaults to 0 when null.
                    App_Category_ShiftId = cateDataRow["ShiftId"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(cateDataRow["ShiftId"]);
                    App_Category_IsOTApprovalRequired = cateDataRow["IsOTApprovalRequired"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsOTApprovalRequired"]);
                    App_Category_DeductContiEarlyLeaveDay = cateDataRow["DeductContiEarlyLeaveDay"] == System.DBNull.Value
                        ? "Half Day"
                        : System.Convert.ToString(cateDataRow["DeductContiEarlyLeaveDay"]);
                    App_Category_DeductContiEarlyLeaveType1 = cateDataRow["DeductContiEarlyLeaveType1"] ==
                                                               System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductContiEarlyLeaveType1"]);
                    App_Category_DeductContiEarlyLeaveType2 = cateDataRow["DeductContiEarlyLeaveType2"] ==
                                                               System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductContiEarlyLeaveType2"]);
                    App_Category_DeductContiEarlyLeaveType3 = cateDataRow["DeductContiEarlyLeaveType3"] ==
                                                               System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductContiEarlyLeaveType3"]);
                    App_Category_DeductContiEarlyLeaveEarlyFor = cateDataRow["DeductContiEarlyLeaveEarlyFor"] ==
                                                                 System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["DeductContiEarlyLeaveEarlyFor"]);

                    // MinAllowedOutDuration defaults to 0 when null.
                    App_Category_MinAllowedOutDuration =
                        cateDataRow["MinAllowedOutDuration"] == System.DBNull.Value
                            ? 0
                            : System.Convert.ToInt32(cateDataRow["MinAllowedOutDuration"]);
                    // The penalty switches that follow read DBNull as false.
                    App_Category_IsDailyLateByMinsInPenalty =
                        cateDataRow["IsDailyLateByMinsInPenalty"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDailyLateByMinsInPenalty"]);
                    App_Category_IsDailyEarlyByMinsInPenalty =
                        cateDataRow["IsDailyEarlyByMinsInPenalty"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsDailyEarlyByMinsInPenalty"]);
                    App_Category_IsContiLateInPenalty =
                        cateDataRow["IsContiLateInPenalty"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsContiLateInPenalty"]);
                    App_Category_IsContiEarlyInPenalty =
                        cateDataRow["IsContiEarlyInPenalty"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsContiEarlyInPenalty"]);
                    App_Category_IsShiftMarkAfterInPenalty = cateDataRow["IsShiftMarkAfterInPenalty"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsShiftMarkAfterInPenalty"]);
                    App_Category_IsShiftMarkAfterInPenalty = cateDataRow["IsShiftMarkAfterInPenalty"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsShiftMarkAfterInPenalty"]);
                    App_Category_IsHalfPresentLessDInPenalty = cateDataRow["IsHalfPresentLessDInPenalty"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsHalfPresentLessDInPenalty"]);
                    App_Category_IsAbsentLessDInPenalty =
                        cateDataRow["IsAbsentLessDInPenalty"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsAbsentLessDInPenalty"]);

                    App_Category_IsHalfPresentLRecInPenalty = cateDataRow["IsHalfPresentLRecInPenalty"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsHalfPresentLRecInPenalty"]);
                    App_Category_IsAbsentLRecInPenalty =
                        cateDataRow["IsAbsentLRecInPenalty"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsAbsentLRecInPenalty"]);

                    App_Category_IsHalfPresentERecInPenalty = cateDataRow["IsHalfPresentERecInPenalty"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsHalfPresentERecInPenalty"]);
                    App_Category_IsAbsentERecInPenalty =
                        cateDataRow["IsAbsentERecInPenalty"] != System.DBNull.Value
                        && System.Convert.ToBoolean(cateDataRow["IsAbsentERecInPenalty"]);

                    // The two weekly-off/holiday switches read DBNull as false. Their companion
                    // limit below is an Int16 with a 0 default.
                    App_Category_ExcludeLateEarlyOnWOHO = cateDataRow["ExcludeLateEarlyOnWOHO"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["ExcludeLateEarlyOnWOHO"]);
                    App_Category_IsWeeklyOff_HO_MaxOT = cateDataRow["IsWeeklyOff_HO_MaxOT"] != System.DBNull.Value && System.Convert.ToBoolean(cateDataRow["IsWeeklyOff_HO_MaxOT"]);

                    App_Category_Weekly_HO_OffMaxOT = cateDataRow["Weekly_HO_OffMaxOT"] != System.DBNull.Value
                        ? System.Convert.ToInt16(cateDataRow["Weekly_HO_OffMaxOT"])
                        : 0;

                    // The category's own minimum punch gap, with null read as 0.
                    int EmployeeDefinedMinDiffBetweenTwoPunch = cateDataRow["MinDiffBetweenTwoPunch"] ==
                                                                System.DBNull.Value
                        ? 0
                        : System.Convert.ToInt32(cateDataRow["MinDiffBetweenTwoPunch"]);
                    // Only a positive category value replaces the base value restored at the start
                    // of the method. For example, with a base of 2, a category value of 5 makes
                    // the gap 5, while 0, null or a negative number leaves it at 2.
                    if (EmployeeDefinedMinDiffBetweenTwoPunch > 0)
                    {
                        App_MasterSettings_MinDiffBetweenTwoPunch = EmployeeDefinedMinDiffBetweenTwoPunch;
                    }
                    #endregion Late Early Deduction Settings
                }

                // Selects the department's shift rows from Master_DepartmentShiftDetails, ordered
                // by ShiftDate ascending. An employee whose DepartmentId was null matches
                // department 0.
                Employee_DepartmentShiftDetails = new DataTable();
                using (DataView dv = new DataView(Master_DepartmentShiftDetails,
                        "DepartmentId=" + App_Employee_DepartmentId,
                        "ShiftDate asc ",
                        DataViewRowState.CurrentRows))
                {
                    // ToTable copies the filtered rows, so Employee_DepartmentShiftDetails stays
                    // valid after the using block disposes the view.
                    Employee_DepartmentShiftDetails = dv.ToTable();
                    WriteLog("Enter 111112");
                }
                // Employee_HolidayDetails is rebuilt on each call rather than reused from an
                // earlier employee.
                Employee_HolidayDetails = new DataTable();
                // Keeps only Mandatory holidays within the range that apply either globally or to
                // this employee. CompanyId 0 and HolidayGroupId 0 match everyone. For example, an
                // employee in company 3 and holiday group 2 receives rows whose CompanyId is 0 or
                // 3 and whose HolidayGroupId is 0 or 2. The bounds are written in yyyy-MM-dd form
                // to compare against HolidayDate.
                string strFilterHoliday = "HolidayDate >= '" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "' and HolidayDate<='" +
                                          Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "' and HolidayType = 'Mandatory'  " +
                                          " and (CompanyId = 0 or CompanyId = " + App_Employee_CompanyId + ") and (HolidayGroupId = 0 or HolidayGroupId=" + App_Employee_HolidayGroup + ")";

                // The holiday rows are sorted by HolidayDate ascending and copied out before the
                // view is disposed.
                using (DataView dv = new DataView(Master_HolidayDetails, strFilterHoliday,
                        "HolidayDate asc ",
                        DataViewRowState.CurrentRows))
                {
                    Employee_HolidayDetails = dv.ToTable();
                }

                // Time parts are dropped so the loop counts whole days. Both ends are inclusive.
                // For example, equal From and To dates give exactly one pass.
                DateTime fromDt = Convert.ToDateTime(FromDate).Date;
                DateTime toDt = Convert.ToDateTime(ToDate).Date;

                // Runs before the interval filter and the day loop, which read
                // Employee_DeviceLogsDetails and Employee_AttendanceLogsDetails.
                FillDeviceLogsAndAttendanceLogsTable(FromDate, ToDate, EmployeeId);

                Employee_EmployeeShift = new DataTable();
                // The date condition for the Shiftdate column is built by
                // DatewiseFilterExpressionwithFromDateAndTodate and appended after an "and". Only
                // approved shifts for this employee are selected.
                string strFilterShift = DatewiseFilterExpressionwithFromDateAndTodate("", "Shiftdate", FromDate, ToDate);
                strSelect =
                    "SELECT EmployeeId,ShiftId,ShiftDate,ToDate from EmployeeShift with(nolock) where IsApproved=1 and EmployeeId=" + EmployeeId +
                    " and " + strFilterShift;
                // Employee_EmployeeShift is filled by reference from the query result.
                helper.getDataGridRecordsWithSQL(strSelect, ref Employee_EmployeeShift);


                // Special entries are limited to approved rows for this employee. Their date
                // condition on SpecialEntryDate is built by the same helper as the shifts.
                Employee_EmployeeSpecialDetails = new DataTable();
                string strFilterSp = DatewiseFilterExpressionwithFromDateAndTodate("", "SpecialEntryDate", FromDate, ToDate);
                strSelect =
                    "SELECT EmployeeId,EmployeeSpecialEntryId, Duration, SpecialEntryDate,ToDate, BeginTime, EndTime,OutDoorType, IsApproved, ApprovedBy,ODApplicationStatus,EmployeeSpecialEntries.Remarks,EmployeeSpecialEntries.LastModifiedBy,ApplicableSession FROM EmployeeSpecialEntries with(nolock)   where    EmployeeSpecialEntries.IsApproved=true  and EmployeeId=" + EmployeeId +
                    " and " + strFilterSp;
                helper.getDataGridRecordsWithSQL(strSelect, ref Employee_EmployeeSpecialDetails);

                // Approved leave entries for the range go into Employee_EmployeeLeaveDetails,
                // using the LeaveDate condition from the same helper.
                Employee_EmployeeLeaveDetails = new DataTable();
                string strFilterLeave = DatewiseFilterExpressionwithFromDateAndTodate("", "LeaveDate", FromDate, ToDate);
                strSelect =
                    "SELECT LeaveTypeId,LeaveStatus,LeaveDuration,ApplicableSession,Remarks,LeaveDate,ToDate from EmployeeLeaveEntries  with(nolock)   where    IsApproved=true and EmployeeId=" + EmployeeId +
                    " and " + strFilterLeave;
                helper.getDataGridRecordsWithSQL(strSelect, ref Employee_EmployeeLeaveDetails);

                #region Comp off Request Details

                // The two comp-off tables are rebuilt only when auto-grant is on. When it is off,
                // Employee_EmployeeCompOffRequest and Employee_EmployeeCompOffAutoGrant keep
                // whatever this instance held before.
                if (App_Category_IsAutoGrantCompOff)
                {
                    Employee_EmployeeCompOffRequest = new DataTable();
                    // These two queries insert FromDate and ToDate exactly as the caller passed
                    // them, between # delimiters. The preserved-attendance query below uses the
                    // parsed dates reformatted as yyyy-MM-dd instead.
                    strSelect = "select IsLeaveTaken,IsLapse,WOP_HPDate  from EmployeeCompOffRequest where EmployeeId=" + EmployeeId +
                                " and WOP_HPDate between #" + FromDate + "# and #" + ToDate + "#";
                    helper.getDataGridRecordsWithSQL(strSelect, ref Employee_EmployeeCompOffRequest);

                    Employee_EmployeeCompOffAutoGrant = new DataTable();
                    // Auto-grant rows are matched on CompOffGrantDate over the same range.
                    strSelect = "Select CompOffGrantDate,EligibleCompOff from EmployeeCompOffAutoGrant where EmployeeId=" + EmployeeId +
                                " and CompOffGrantDate between #" + FromDate + "# and #" + ToDate + "#";
                    helper.getDataGridRecordsWithSQL(strSelect, ref Employee_EmployeeCompOffAutoGrant);
                }

                #endregion

                // Preserved attendance rows cover a span from AttendanceDate to ToDate. The query
                // picks rows whose start date falls inside the range, and the day loop later
                // matches each day against the full span.
                Employee_EmployeeOverrideAttendance = new DataTable();
                strSelect = "Select AttStatus,AttendanceDate,ToDate from PreserveEmployeeAttendance  with(nolock)  where EmployeeId=" +
                            EmployeeId + " and AttendanceDate between #" + fromDt.ToString("yyyy-MM-dd") + "# and #" + toDt.ToString("yyyy-MM-dd") + "#";
                helper.getDataGridRecordsWithSQL(strSelect, ref Employee_EmployeeOverrideAttendance);

                // The daily LOP settings are filtered by App_Employee_CategoryId. A category with
                // no matching rows produces an empty table.
                using (DataView dv = new DataView(Master_DailyLOPSettings,
                        "CategoryId=" + App_Employee_CategoryId, "", DataViewRowState.CurrentRows))
                {
                    Employee_DailyLOPSettings = dv.ToTable();
                }
                WriteLog("Enter 111119");

                #region "Condsider Interval  4: In_Out"

                // Thins out device punches only when the category enables IsCheckTillLastOut,
                // using the minimum gap settled above.
                if (App_Category_IsCheckTillLastOut)
                {
                    try
                    {
                        // Select with the LogDate sort returns the rows ordered by LogDate, so
                        // each row can be compared with the one before it.
                        DataRow[] result = Employee_DeviceLogsDetails.Select("", "LogDate");
                        // CopyToDataTable throws on an empty row set, so the table is replaced
                        // only when there is at least one row. Otherwise the existing table is
                        // left as it is.
                        if (result.Length > 0)
                        {
                            Employee_DeviceLogsDetails = new DataTable();
                            Employee_DeviceLogsDetails = result.CopyToDataTable();
                        }
                        // The loop starts at 1 because each row is compared with the row just
                        // before it.
                        for (var j = 1; j < Employee_DeviceLogsDetails.Rows.Count; j++)
                        {
                            // A row whose DeviceId is 5 is never removed, but it still serves as
                            // the "previous" row for the next punch.
                            if (System.Convert.ToInt16(Employee_DeviceLogsDetails.Rows[j]["DeviceId"]) != 5)
                            {
                                // Measures the gap in minutes between the previous remaining punch
                                // and the current one, using CommonFunction.DateDiff.
                                double diff = CommonFunction.DateDiff(DateInterval.Minute, Employee_DeviceLogsDetails.Rows[j - 1]["LogDate"].ToString(),
                                    Employee_DeviceLogsDetails.Rows[j]["LogDate"].ToString());
                                // A gap equal to the limit also counts as too close. For example,
                                // with a limit of 2, punches at 09:00, 09:01 and 09:05 are handled
                                // like this: 09:01 is removed (gap 1), and 09:05 is then compared
                                // with 09:00 (gap 5) and kept.
                                if (App_MasterSettings_MinDiffBetweenTwoPunch >= diff)
                                {
                                    Employee_DeviceLogsDetails.Rows.RemoveAt(j);
                                    // After RemoveAt the next row moves into index j, so j is
                                    // stepped back to examine that row against the same earlier
                                    // punch.
                                    j--;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                }

                #endregion "Condsider Interval  4: In_Out"

                // Both monthly late/early totals are instance fields. Zeroing them before the loop
                // keeps values from an earlier call out of this range.
                LateByMonthMins = 0;
                EarlyByMonthMins = 0;

                // Each branch of the loop body advances fromDt by one day, including the skip
                // path, so the loop always reaches toDt and stops.
                while (fromDt <= toDt)
                {
                    // Finds the first preserved row whose span covers the day, meaning
                    // AttendanceDate is on or before it and ToDate is on or after it. vDataRow is
                    // null when no span covers the day.
                    var vDataRow = Employee_EmployeeOverrideAttendance.Select("AttendanceDate <= '" + fromDt.ToString("yyyy-MM-dd") + " 00:00:00' and ToDate>='"
                                                                          + fromDt.ToString("yyyy-MM-dd") + " 00:00:00'")
                        .FirstOrDefault();
                    // Runs for every day before the active-period check, even when vDataRow is
                    // null.
                    CheckAndUpdateHalfAttOverrideHalfLeave(EmployeeId, fromDt.ToString("yyyy-MM-dd"), vDataRow);

                    // strDate is the day in yyyy-MM-dd form, used in the deletes and the
                    // attendance-log lookup below.
                    var strDate = fromDt.ToString("yyyy-MM-dd");

                    #region Employee Record Status Check

                    var objEmpDataRow = objEmployeeDataRow;
                    if (objEmpDataRow != null)
                    {
                        // The period test below runs only when at least one of DOR, RecordStatus
                        // and DOJ is set. Each condition also checks its own column for null.
                        if ((objEmpDataRow["DOR"] != System.DBNull.Value ||
                             objEmpDataRow["RecordStatus"] != System.DBNull.Value ||
                             objEmpDataRow["DOJ"] != System.DBNull.Value))
                        {
                            // A day is skipped when RecordStatus is 0, DOR is earlier than the
                            // day, or DOJ is later than the day. For example, with DOJ on the 10th
                            // and DOR on the 20th, days 1 to 9 and days 21 onward are cleared, and
                            // the 20th itself is still calculated.
                            if ((objEmpDataRow["RecordStatus"] != System.DBNull.Value && System.Convert.ToInt32(objEmpDataRow["RecordStatus"]) == 0) ||
                                (objEmpDataRow["DOR"] != System.DBNull.Value && System.Convert.ToDateTime(objEmpDataRow["DOR"]) < System.Convert.ToDateTime(strDate)) ||
                                (objEmpDataRow["DOJ"] != System.DBNull.Value && System.Convert.ToDateTime(objEmpDataRow["DOJ"]) > System.Convert.ToDateTime(strDate)))

                            {
                                // For a skipped day, the preserved attendance row whose start date
                                // is exactly that day is deleted, along with that day's attendance
                                // log row.
                                strSelect = "delete from PreserveEmployeeAttendance where AttendanceDate=#" + strDate + "# and EmployeeId=" + EmployeeId;
                                eTime_ExecuteNonQuery(strSelect);

                                // App_MasterSettings_IsSingleAttTable chooses between one shared
                                // AttendanceLogs table and per-month tables.
                                if (App_MasterSettings_IsSingleAttTable)
                                {
                                    strSelect = "delete from AttendanceLogs where AttendanceDate=#" + strDate + "# and EmployeeId=" + EmployeeId; ;
                                }
                                else
                                {
                                    // The monthly table name uses the month without a leading
                                    // zero, followed by the four-digit year. For example, a March
                                    // day gives "AttendanceLogs_3_" followed by the year, and a
                                    // December day gives "AttendanceLogs_12_" followed by the
                                    // year.
                                    var attTableName = "AttendanceLogs_" + Convert.ToDateTime(strDate).ToString("M_yyyy");
                                    strSelect = "delete from " + attTableName + " where AttendanceDate=#" + strDate + "# and EmployeeId=" + EmployeeId; ;
                                }
                                // Any exception from the attendance-log delete is discarded, so
                                // the loop moves on to the next day.
                                try
                                {
                                    eTime_ExecuteNonQuery(strSelect);
                                }
                                catch (Exception ex)
                                {
                                }
                                // The day is advanced here because "continue" jumps past the
                                // increment at the bottom of the loop.
                                fromDt = fromDt.AddDays(1);
                                continue;
                            }

                        }
                    }
                    #endregion

                    // Days with no preserved span are always recalculated.
                    if (vDataRow == null)
                    {

                        // The shared employee, category and Employee_* state set up above is in
                        // place before this per-day call runs.
                        CalculateAttendanceByEmployeeId(EmployeeId, fromDt.ToString("yyyy-MM-dd"));
                    }
                    else
                    {
                        // A day covered by a preserved span is recalculated only when
                        // Employee_AttendanceLogsDetails has no row for this day and employee. If
                        // such a row exists, the day is left as stored.
                        if (vDataRow != null && Employee_AttendanceLogsDetails.Select("AttendanceDate='" + strDate + "' and EmployeeId=" + EmployeeId).FirstOrDefault() == null)
                        {
                            // The preserved row is removed before recalculating, but only a row
                            // whose AttendanceDate equals this day. A span that started earlier
                            // keeps its row.
                            strSelect = "delete from PreserveEmployeeAttendance where AttendanceDate=#" + strDate + "# and EmployeeId=" + EmployeeId;
                            eTime_ExecuteNonQuery(strSelect);
                            CalculateAttendanceByEmployeeId(EmployeeId, fromDt.ToString("yyyy-MM-dd"));
                        }

                    }
                    // This increment runs for both the calculated and the left-as-stored days.
                    fromDt = fromDt.AddDays(1);
                }
                // dt held only the employee row. Its values are no longer needed once the loop
                // ends, because objEmployeeDataRow has served its last use.
                dt.Dispose();
            }
            else
            {
                // With no employee row, the method leaves here without calling
                // DispostEmployeeDataTables, so the Employee_* tables from an earlier call stay as
                // they were.
                return;
            }
            // Runs only after a completed day loop, releasing the per-employee tables built for
            // this range.
            DispostEmployeeDataTables();
        }



        #endregion "Attendance Calculation All Employee"
    }
}
