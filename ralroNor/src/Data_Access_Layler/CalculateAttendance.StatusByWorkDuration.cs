/*
 * Decides the final attendance status of one employee-day record and writes it back onto that
 * record. It first reads the statuses of neighbouring days for the weekly-off and holiday sandwich
 * rules, extends the monthly late and early minute totals, and builds a leave description. It then
 * runs one long if/else-if chain in which the first matching branch sets the status texts, codes
 * and present, absent and penalty fractions, so branch order decides the result. Later steps
 * adjust late, early and missed-punch fields, and automatic leave rejection can split the stored
 * leave range and call the method again.
 */
using System;
using System.Data;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, IDisposable
    {
        /// <summary>
        /// Works only through side effects on the passed record: it fills Status, DetailedStatus,
        /// StatusCode, DetailedStatusCode, Present, Absent, Penalty and the missed-punch flags, and
        /// may rewrite punch, leave and late/early fields. It reads many App_Category_, App_Shift_,
        /// App_Global_ and App_MasterSettings_ members and the instance fields LateByMonthMins,
        /// EarlyByMonthMins, LateByCount, EarlyByCount and the IsAlreadyContinuous flags. Their
        /// current values for this employee therefore decide the outcome, and the monthly totals
        /// are changed by the call.
        /// </summary>
        public void SetStatusAccordingEmployeeWorkDuration(ClassObj.ProcessAttLogs objAttendanceLogs)
        {
            // Short and detailed status texts and codes for the day. They start empty and only the
            // branch chosen below assigns them. A branch whose inner condition fails assigns
            // nothing, so all four are still empty when they are copied onto the record.
            string Detailed_LogStatus = string.Empty, Log_Status = string.Empty, Log_StatusCode = string.Empty, Log_DetailedStatusCode = string.Empty;
            // Status codes of the nearest checked day before (Prefix) and after (Suffix) the
            // processed date. They feed the sandwich branches in the final else block; an empty
            // value means no status was read.
            string MonthPrefixStatus = string.Empty, MonthSuffixStatus = string.Empty;
            // Absent fraction (field 2) and leave-absent fraction (field 4) of the neighbour day,
            // as parsed from the string GetEmployeeStatusDateWiseWithLeave returns.
            double MonthPrefixAbsent = 0, MonthPrefixLeaveAbsent = 0;
            double MonthSuffixAbsent = 0, MonthSuffixLeaveAbsent = 0;
            // Boolean field 1 of the neighbour day. The sandwich checks treat it as an absence
            // even when the neighbour's status code itself is not A.
            bool MonthPrefixIsAbsent = false, MonthSuffixIsAbsent = false;
            // Day fractions written to Present, Absent and Penalty at the end. Each branch sets
            // only the ones it needs and the rest stay 0. For example a full leave day sets none,
            // so it ends with Present 0 and Absent 0 and the leave covers the day.
            double LogPresent = 0, LogAbsent = 0, LogPenalty = 0;

            // Neighbour dates in yyyy-MM-dd form, one day before and one day after ProcessAttDate,
            // which must parse with Convert.ToDateTime. AddDays rolls over month and year ends, so
            // the day after the last day of a month is the first day of the next.
            string MonthPrefix = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(-1).ToString("yyyy-MM-dd");
            string MonthSuffix = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(1).ToString("yyyy-MM-dd");
            // Filled by reference through DeductLeaveAsPerCategorySettings and embedded in codes
            // such as L(...) and A(LOP)(...). It stays empty when no deduction runs, which leaves
            // codes like "A()".
            string LeaveStatus = string.Empty;
            // Both-sides mode looks past runs of off days. It walks backwards from the previous
            // day until it reaches a day whose status is not WO or HO. This way a holiday next to
            // a weekend is still compared with the last non-off day.
            if (App_Category_IsBothMarkWOAndHAbsent)
            {
                DateTime MonthPrefixDtm = Convert.ToDateTime(MonthPrefix);
                // Lower bound of the backward walk, one calendar month before the processed date.
                // At most about a month of days is read. If every day in that window is WO or HO,
                // the loop ends on the bound and the last status read is kept.
                DateTime MonOneMonstAgo = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddMonths(-1);
                while (MonthPrefixDtm >= MonOneMonstAgo)
                {
                    // The returned string is split on '$'. Field 0 is the status code, field 1 a
                    // boolean, field 2 the absent fraction and field 4 the leave-absent fraction.
                    // A non-empty string with fewer than five fields makes the indexing throw, and
                    // a field that does not convert makes Convert throw.
                    string DayStatusMP = GetEmployeeStatusDateWiseWithLeave(objAttendanceLogs.EmployeeId, MonthPrefixDtm.ToString("yyyy-MM-dd"));
                    // An empty result keeps the values from the previous iteration. On the first
                    // iteration MonthPrefixStatus then stays empty, which is neither WO nor HO, so
                    // the loop stops at once.
                    if (string.IsNullOrWhiteSpace(DayStatusMP) == false)
                    {
                        MonthPrefixStatus = DayStatusMP.Split('$')[0];
                        MonthPrefixAbsent = Convert.ToDouble(DayStatusMP.Split('$')[2]);
                        MonthPrefixIsAbsent = Convert.ToBoolean(DayStatusMP.Split('$')[1]);
                        Convert.ToDouble(DayStatusMP.Split('$')[3]);
                        MonthPrefixLeaveAbsent = Convert.ToDouble(DayStatusMP.Split('$')[4]);
                    }
                    // The date moves back before the tests below, so that if the loop continues
                    // the next read is the day before.
                    MonthPrefixDtm = MonthPrefixDtm.AddDays(-1);
                    // A neighbour already marked WOA or HOA is treated as plain A. An off day made
                    // absent by an earlier sandwich therefore counts as an absence here. Because A
                    // is not WO or HO, it also ends the walk.
                    if (MonthPrefixStatus == "WOA" || MonthPrefixStatus == "HOA")
                    {
                        MonthPrefixStatus = "A";
                    }
                    // Stops at the first day that is not an off day. Example: the previous day is
                    // WO, the one before is HO and the one before that is P. Three days are read
                    // and MonthPrefixStatus ends as P.
                    if (MonthPrefixStatus != "WO" && MonthPrefixStatus != "HO")
                    {
                        break;
                    }
                }

                // The forward walk mirrors the backward one. It runs from the next day up to one
                // calendar month after the processed date and stops at the first day that is not
                // an off day.
                DateTime MonthSuffixDtm = Convert.ToDateTime(MonthSuffix);
                DateTime MonOneMonthLater = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddMonths(1);
                while (MonthSuffixDtm <= MonOneMonthLater)
                {
                    // Same '$' layout as in the backward walk; an empty result again keeps the
                    // values read earlier.
                    string DayStatusMS = GetEmployeeStatusDateWiseWithLeave(objAttendanceLogs.EmployeeId, MonthSuffixDtm.ToString("yyyy-MM-dd"));
                    if (string.IsNullOrWhiteSpace(DayStatusMS) == false)
                    {
                        MonthSuffixStatus = DayStatusMS.Split('$')[0];
                        MonthSuffixAbsent = Convert.ToDouble(DayStatusMS.Split('$')[2]);
                        MonthSuffixIsAbsent = Convert.ToBoolean(DayStatusMS.Split('$')[1]);
                        Convert.ToDouble(DayStatusMS.Split('$')[3]);
                        MonthSuffixLeaveAbsent = Convert.ToDouble(DayStatusMS.Split('$')[4]);
                    }
                    MonthSuffixDtm = MonthSuffixDtm.AddDays(1);
                    // As in the backward walk, WOA and HOA become A so that an earlier sandwich
                    // absence carries forward.
                    if (MonthSuffixStatus == "WOA" || MonthSuffixStatus == "HOA")
                    {
                        MonthSuffixStatus = "A";
                    }
                    if (MonthPrefixStatus == "WOA" || MonthPrefixStatus == "HOA")
                    {
                        MonthPrefixStatus = "A";
                    }
                    // Ends the walk on the first day that is not an off day, leaving that day's
                    // status in MonthSuffixStatus.
                    if (MonthSuffixStatus != "WO" && MonthSuffixStatus != "HO" && MonthSuffixStatus != "WOA" && MonthSuffixStatus != "HOA")
                    {
                        break;
                    }
                }
            }
            else
            {
                // Single-day modes read only the immediate neighbour on each enabled side. They do
                // not walk past off days and do not normalise WOA or HOA, which is why the
                // sandwich branches test WOA and HOA as well as A.
                if (App_Category_IsPrefixMarkWOAndHAbsent)
                {
                    // Same '$'-separated layout as in the walking loops. An empty status keeps the
                    // defaults: empty code, zero fractions and false.
                    string DayStatusMP = GetEmployeeStatusDateWiseWithLeave(objAttendanceLogs.EmployeeId, MonthPrefix);
                    if (string.IsNullOrWhiteSpace(DayStatusMP) == false)
                    {
                        MonthPrefixStatus = DayStatusMP.Split('$')[0];
                        MonthPrefixAbsent = Convert.ToDouble(DayStatusMP.Split('$')[2]);
                        MonthPrefixIsAbsent = Convert.ToBoolean(DayStatusMP.Split('$')[1]);
                        Convert.ToDouble(DayStatusMP.Split('$')[3]);
                        MonthPrefixLeaveAbsent = Convert.ToDouble(DayStatusMP.Split('$')[4]);
                    }
                }
                // This check does not depend on the prefix setting, so both neighbours are read
                // when both flags are on.
                if (App_Category_IsSuffixMarkWOAndHAbsent)
                {
                    string DayStatusMS = GetEmployeeStatusDateWiseWithLeave(objAttendanceLogs.EmployeeId, MonthSuffix);
                    if (string.IsNullOrWhiteSpace(DayStatusMS) == false)
                    {
                        MonthSuffixStatus = DayStatusMS.Split('$')[0];
                        MonthSuffixAbsent = Convert.ToDouble(DayStatusMS.Split('$')[2]);
                        MonthSuffixIsAbsent = Convert.ToBoolean(DayStatusMS.Split('$')[1]);
                        Convert.ToDouble(DayStatusMS.Split('$')[3]);
                        MonthSuffixLeaveAbsent = Convert.ToDouble(DayStatusMS.Split('$')[4]);
                    }
                }
            }
            // When leave is not counted in the sandwich, the neighbours' boolean and leave-absent
            // values are cleared. After that only the neighbour status codes can still make an off
            // day WOA or HOA.
            if (App_Category_IsConLeaveInSandwitch == false)
            {
                MonthSuffixIsAbsent = false;
                MonthPrefixIsAbsent = false;
                MonthSuffixLeaveAbsent = MonthPrefixLeaveAbsent = 0;
            }

            // Runs only when some late or early rule, by minutes or by consecutive days, is
            // enabled together with a matching action (mark half day or deduct leave).
            // GetEmployeeLateEarlyCountForMonth receives the record and date before the monthly
            // totals below are extended.
            if (((App_Category_IsDeduct_Le_Ab_LateByMins && (App_Category_IsMarkHalfDay_LateBy || App_Category_IsDeductLateByLeave)) || (App_Category_IsDeduct_Le_Ab_EarlByMins && (App_Category_IsMarkHalfDay_EarlyGoing || App_Category_IsDeductEarlyByLeave))) || (App_Category_IsDeductCon_Le_Ab_EarlyByDays && (App_Category_IsMarkConEarly || App_Category_IsDeductContiEarlyLeave) || (App_Category_IsDeductCon_Le_Ab_LateByDays && (App_Category_IsMark || App_Category_IsDeductContiLateLeave))))
            {
                GetEmployeeLateEarlyCountForMonth(objAttendanceLogs, objAttendanceLogs.EmployeeId, objAttendanceLogs.ProcessAttDate);
                // On a Monthly Basis, today's late minutes are added to the running
                // LateByMonthMins. The Monthly Basis branches in the fallback block later compare
                // this total with their thresholds. Example: a total of 50 plus 15 minutes late
                // today gives 65.
                if (App_Category_IsDeduct_Le_Ab_LateByMins && App_Category_LateEarlyRecurringType == "Monthly Basis" && objAttendanceLogs.LateAppearBy > 0)
                {
                    LateByMonthMins = LateByMonthMins + objAttendanceLogs.LateAppearBy;

                }

                // Same running total for early departures in EarlyByMonthMins; a day with no early
                // departure adds nothing.
                if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_LateEarlyRecurringType == "Monthly Basis" && objAttendanceLogs.EarlyDepartureBy > 0)
                {
                    EarlyByMonthMins = EarlyByMonthMins + objAttendanceLogs.EarlyDepartureBy;
                }
            }
            if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 1.0)
            {
                objAttendanceLogs.LeaveStatus = "1.00";
            }
            else if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.75)
            {
                objAttendanceLogs.LeaveStatus = ".75";
            }
            else if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.50)
            {
                objAttendanceLogs.LeaveStatus = ".50";
            }
            else if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.25)
            {
                objAttendanceLogs.LeaveStatus = ".25";
            }
            // Leave description appended to status texts, such as "(½X)" for a half leave of type
            // X. It stays empty unless the record is on leave, comp off or restricted holiday. It
            // also stays empty when LeaveStatus is not one of the four normalised strings.
            string LeaveDesc = "";
            if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) || Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) || Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday))
            {
                if (objAttendanceLogs.LeaveStatus.Equals("1.00"))
                {
                    // A full leave shows only the type in parentheses. Fractional leaves get ¾, ½
                    // or ¼ before the type, matching the normalised LeaveStatus.
                    LeaveDesc = "(" + objAttendanceLogs.LeaveType + ")";
                }
                else if (objAttendanceLogs.LeaveStatus.Equals(".75"))
                {
                    LeaveDesc = "(¾" + objAttendanceLogs.LeaveType + ")";
                }
                else if (objAttendanceLogs.LeaveStatus.Equals(".50"))
                {
                    LeaveDesc = "(½" + objAttendanceLogs.LeaveType + ")";
                }
                else if (objAttendanceLogs.LeaveStatus.Equals(".25"))
                {
                    LeaveDesc = "(¼" + objAttendanceLogs.LeaveType + ")";
                }
                // A second leave on the same day is first logged with both ids and fractions. When
                // both leaves are exactly halves, the description is rebuilt from both leave
                // codes, giving "(½A½B)" for codes A and B. Other combinations keep the
                // single-leave description.
                if (objAttendanceLogs.LeaveTypeId2 > 0)
                {
                    this.WriteLog("LeaveTypeId2-" + objAttendanceLogs.LeaveTypeId2);
                    this.WriteLog("LeaveStatus2-" + objAttendanceLogs.LeaveStatus2);
                    this.WriteLog("LeaveTypeId-" + objAttendanceLogs.LeaveTypeId);
                    this.WriteLog("LeaveStatus-" + objAttendanceLogs.LeaveStatus);
                    if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.5 && Convert.ToDouble(objAttendanceLogs.LeaveStatus2) == 0.5)
                    {
                        // A new LeaveTypeDAL looks up each leave's code by id. The combined
                        // description uses these codes rather than LeaveType.
                        LeaveTypeDAL objLTDAL = new LeaveTypeDAL();
                        string FirstLeave = objLTDAL.GetLeaveTypeCodeByLeaveTypeId(objAttendanceLogs.LeaveTypeId);
                        string SecondLeave = objLTDAL.GetLeaveTypeCodeByLeaveTypeId(objAttendanceLogs.LeaveTypeId2);
                        LeaveDesc = "(½" + FirstLeave + "½" + SecondLeave + ")";
                    }
                }
            }

            // Unless late and early marking is allowed on off days, a weekly off or holiday has
            // its late and early minutes cleared before the chain. The daily late/early branches
            // and the status suffixes then cannot fire for it.
            if (App_Category_IsMarkLaEaInWOHO == false)
            {
                if (objAttendanceLogs.WeeklyOff == 1 || objAttendanceLogs.Holiday == 1)
                {
                    objAttendanceLogs.LateAppearBy = 0;
                    objAttendanceLogs.EarlyDepartureBy = 0;
                }
            }

            // Out of Station is tested first, so it overrides every other rule. Punch times and
            // temperatures are blanked, both timestamps are set to a fixed sentinel, all durations
            // are zeroed, fixed device and shift ids are written, and the day counts as fully
            // present.
            if (objAttendanceLogs.OutDoorType == "Out of Station")
            {
                objAttendanceLogs.PunchInTime = "";
                objAttendanceLogs.InTimeTemptature = "";
                objAttendanceLogs.PunchInDeviceId = 2;
                objAttendanceLogs.PunchOutTime = "";
                objAttendanceLogs.OutTimeTemptature = "";
                objAttendanceLogs.OutTimeDateTime = "1900-01-01 00:00:00";
                objAttendanceLogs.InTimeDateTime = "1900-01-01 00:00:00";
                objAttendanceLogs.TotalDurationInHHMM = "00:00";
                objAttendanceLogs.LateGoingInHHMM = "00:00";
                objAttendanceLogs.EarlyComingInHHMM = "00:00";
                objAttendanceLogs.DurationHHMM = "00:00";
                objAttendanceLogs.OverTimeHHMM = "00:00";
                objAttendanceLogs.ProductionIncentiveHHMM = "00:00";
                objAttendanceLogs.PunchOutDeviceId = 2;
                // Working hours and late/early minutes are zeroed, so the late, early and
                // missed-punch adjustments after the chain find nothing to mark on this day.
                objAttendanceLogs.WorkingHours = 0;
                objAttendanceLogs.LateAppearBy = 0;
                objAttendanceLogs.EarlyDepartureBy = 0;
                objAttendanceLogs.ShiftId = 3;
                // Default result for an out-of-station day is P. A weekly off turns it into WOP,
                // still with LogPresent 1.
                Detailed_LogStatus = Log_Status = "Present";
                Log_StatusCode = Log_DetailedStatusCode = "P";
                LogPresent = 1;
                if (objAttendanceLogs.WeeklyOff == 1)
                {
                    Detailed_LogStatus = "Present On WeeklyOff";
                    Log_Status = "Present On WeeklyOff";
                    Log_DetailedStatusCode = "WOP";
                    Log_StatusCode = "WOP";
                    LogPresent = 1;
                }

                // On a weekly off, holiday or restricted holiday, CompOff is set to 1 when either
                // comp-off calculation setting is on. Otherwise CompOff keeps its incoming value.
                if ((objAttendanceLogs.WeeklyOff == 1 ||
                    objAttendanceLogs.Holiday == 1 ||
                    objAttendanceLogs.IsOnRestrictedHoliday == 1) &&
                    (App_Category_IsCalculateNoCompOff || App_Category_IsCalculateHalfCompOff))
                {
                    objAttendanceLogs.CompOff = 1;
                }

            }
            else if (App_Category_FlexiShiftId == 0 && objAttendanceLogs.AttCalculationPunch != null && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.AttCalculationPunch.Count == 1 && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
            {
                // The branches from here up to the flexi-shift ones handle single punches for
                // non-flexi categories, keyed on exactly one entry in AttCalculationPunch. Under
                // "No System Entry (S.E) +Present", a single punch on a leave day counts as a full
                // present with the leave description appended.
                Detailed_LogStatus = "Present On leave" + LeaveDesc;
                Log_Status = "Present On leave" + LeaveDesc;
                Log_DetailedStatusCode = "P" + LeaveDesc;
                Log_StatusCode = "P" + LeaveDesc;
                LogPresent = 1;
            }
            else if (App_Category_FlexiShiftId == 0 && objAttendanceLogs.AttCalculationPunch != null && objAttendanceLogs.WeeklyOff == 1 && objAttendanceLogs.AttCalculationPunch.Count == 1 && App_Category_ForSinglePunch == "Mark Half Day")
            {
                // Under "Mark Half Day", a single punch on a weekly off gives half present and no
                // absence. The holiday and ordinary-day branches below differ only in their codes,
                // except that the ordinary day also gets an absent half.
                Detailed_LogStatus = "Half Present due to category single punch setting";
                Log_Status = "Half Present";
                Log_DetailedStatusCode = "½PS";
                Log_StatusCode = "½P(WO)";
                LogPresent = 0.50;
                LogAbsent = 0.00;

            }
            else if (App_Category_FlexiShiftId == 0 && objAttendanceLogs.AttCalculationPunch != null && objAttendanceLogs.Holiday == 1 && objAttendanceLogs.AttCalculationPunch.Count == 1 && App_Category_ForSinglePunch == "Mark Half Day")
            {
                Detailed_LogStatus = "Half Present due to category single punch setting";
                Log_Status = "Half Present";
                Log_DetailedStatusCode = "½PS";
                Log_StatusCode = "½P(H)";
                LogPresent = 0.50;
                LogAbsent = 0.00;
            }
            else if (App_Category_FlexiShiftId == 0 && objAttendanceLogs.AttCalculationPunch != null && objAttendanceLogs.AttCalculationPunch.Count == 1 && App_Category_ForSinglePunch == "Mark Half Day")
            {
                // A single punch on any other day under "Mark Half Day" gives 0.5 present and 0.5
                // absent. This branch does not test leave, so a single punch on a leave day under
                // this setting also lands here.
                Detailed_LogStatus = "Half Present due to category single punch setting";
                Log_Status = "Half Present";
                Log_DetailedStatusCode = "½PS";
                Log_StatusCode = "½P";
                LogPresent = 0.50;
                LogAbsent = .50;
            }
            else if (App_Category_FlexiShiftId == 0 && objAttendanceLogs.AttCalculationPunch != null && Convert.ToBoolean(objAttendanceLogs.Holiday) && objAttendanceLogs.AttCalculationPunch.Count == 1 && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
            {
                // The remaining "No System Entry" single-punch cases for non-flexi shifts. Holiday
                // is tested before weekly off, so a day flagged as both gets HOP; each of these
                // counts a full present.
                Detailed_LogStatus = "Present On Holiday";
                Log_Status = "Present On Holiday";
                Log_DetailedStatusCode = "HOP";
                Log_StatusCode = "HOP";
                LogPresent = 1;
            }
            else if (App_Category_FlexiShiftId == 0 && objAttendanceLogs.AttCalculationPunch != null && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && objAttendanceLogs.AttCalculationPunch.Count == 1 && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
            {
                Detailed_LogStatus = "Present On WeeklyOff";
                Log_Status = "Present On WeeklyOff";
                Log_DetailedStatusCode = "WOP";
                Log_StatusCode = "WOP";
                LogPresent = 1;
            }
            else if (App_Category_FlexiShiftId == 0 && objAttendanceLogs.AttCalculationPunch != null && objAttendanceLogs.AttCalculationPunch.Count == 1 && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
            {
                // A single punch on an ordinary day counts as fully present under this setting.
                // The chain applies no duration or late/early rule to it.
                Detailed_LogStatus = "Present";
                Log_Status = "Present";
                Log_DetailedStatusCode = "P";
                Log_StatusCode = "P";
                LogPresent = 1;
            }
            else if (App_Category_FlexiShiftId > 0 && objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count == 1 && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
            {
                // Flexi-shift categories count punches in the rows of
                // objAttCalculationPunchForFlexishift instead of AttCalculationPunch. The same
                // order applies: leave, holiday, weekly off, then ordinary day, each fully
                // present.
                Detailed_LogStatus = "Present On leave" + LeaveDesc;
                Log_Status = "Present On leave" + LeaveDesc;
                Log_DetailedStatusCode = "P" + LeaveDesc;
                Log_StatusCode = "P" + LeaveDesc;
                LogPresent = 1;
            }
            else if (App_Category_FlexiShiftId > 0 && objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count == 1 && Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
            {
                Detailed_LogStatus = "Present On Holiday";
                Log_Status = "Present On Holiday";
                Log_DetailedStatusCode = "HOP";
                Log_StatusCode = "HOP";
                LogPresent = 1;
            }
            else if (App_Category_FlexiShiftId > 0 && objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count == 1 && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
            {
                Detailed_LogStatus = "Present On WeeklyOff";
                Log_Status = "Present On WeeklyOff";
                Log_DetailedStatusCode = "WOP";
                Log_StatusCode = "WOP";
                LogPresent = 1;
            }
            else if (App_Category_FlexiShiftId > 0 && objAttCalculationPunchForFlexishift != null && objAttCalculationPunchForFlexishift.Rows.Count == 1 && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
            {
                Detailed_LogStatus = "Present";
                Log_Status = "Present";
                Log_DetailedStatusCode = "P";
                Log_StatusCode = "P";
                LogPresent = 1;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && (objAttendanceLogs.IsSinglePunch == true && App_Category_ForSinglePunch == "Deduct Leave"))
            {
                // Single-punch leave deduction applies only on an ordinary day with no leave, off
                // day, comp off or restricted holiday. If the deduction setting is off or
                // DeductLeaveAsPerCategorySettings returns false, nothing is assigned. The status
                // then stays empty and the fractions stay 0, and no later branch is tried because
                // this else-if already matched.
                if (App_Category_IsDeductLeaveWhenSinglePunch == true)
                {
                    // The deduct type string names the rule charging the leave.
                    // DeductLeaveAsPerCategorySettings receives the record by reference and fills
                    // LeaveStatus, which the codes below embed.
                    string strDeductType = "SinglePunch";
                    if (DeductLeaveAsPerCategorySettings(strDeductType, ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                    {
                        // The global LOP flag chooses between marking the missing part absent (LOP
                        // texts, Absent above 0) and covering it with the deducted leave (Absent
                        // 0).
                        if (App_Global_IsMarkedAsLOPSinglePunch == true)
                        {
                            // Half Day gives 0.5 present and 0.5 absent. Any other setting value
                            // is treated as a full day, with 0 present and 1 absent.
                            if (App_Category_DeductSinglePunchLeaveDay == "Half Day")
                            {
                                Detailed_LogStatus = "Half Day Present for Category Single Punch for LOP Leave";
                                Log_Status = "½P(" + LeaveStatus + ")";
                                Log_DetailedStatusCode = "½PCL(" + LeaveStatus + ")";
                                Log_StatusCode = "½P(LOP)(" + LeaveStatus + ")";
                                LogPresent = 0.50;
                                LogAbsent = .50;
                            }
                            else
                            {
                                Detailed_LogStatus = "Full Day Absent for Category Single Punch Setting";
                                Log_Status = "A(" + LeaveStatus + ")";
                                Log_DetailedStatusCode = "ACL(" + LeaveStatus + ")";
                                Log_StatusCode = "A(LOP)(" + LeaveStatus + ")";
                                LogPresent = 0.0;
                                LogAbsent = 1.00;
                            }
                        }
                        else if (App_Category_DeductSinglePunchLeaveDay == "Half Day")
                        {
                            // The leave covers the missing half, so the day totals 0.5 present
                            // plus 0.5 leave with no absence.
                            Detailed_LogStatus = "Half Day Leave Dedution for Category Single Punch Setting";
                            Log_Status = "½P(" + LeaveStatus + ")";
                            Log_DetailedStatusCode = "½PCL(" + LeaveStatus + ")";
                            Log_StatusCode = "½P(L)(" + LeaveStatus + ")";
                            LogPresent = 0.50;
                            LogAbsent = .00;
                        }
                        else
                        {
                            // A full-day leave covers the whole day, so present and absent are
                            // both 0.
                            Detailed_LogStatus = "Full Day Leave Dedution for Category Single Punch Setting";
                            Log_Status = "L(" + LeaveStatus + ")SinglePunch";
                            Log_DetailedStatusCode = "ADLConL(" + LeaveStatus + ")";
                            Log_StatusCode = "L(" + LeaveStatus + ")";
                            LogPresent = 0;
                            LogAbsent = 0.00;
                        }
                    }
                }

            }
            else if (App_Category_IsDeductLeaveWhenLessDurarion && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && objAttendanceLogs.WorkingHours == 0 && App_Category_IsDeductLeaveForZeroDuration == true && string.IsNullOrWhiteSpace(objAttendanceLogs.ReportPunchRecords) == true)
            {
                // Applies when there are no punches at all (empty ReportPunchRecords) and zero
                // working hours on an ordinary day, with the zero-duration deduction setting on.
                // The status below is set whatever the deduction call returns.
                string strDeductType = "LessWorkDuration";
                DeductLeaveAsPerCategorySettings(strDeductType, ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus);

                // LOP makes the whole day absent. Otherwise the full-day leave leaves both
                // fractions 0. The detailed code is ALD in both cases.
                if (App_Global_IsMarkedAsLOPLessWorkDuration == true)
                {
                    Detailed_LogStatus = "Full Day Absent for Category Less Work Duration Setting For No Punch";
                    Log_Status = "A(" + LeaveStatus + ")";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "A(LOP)(" + LeaveStatus + ")";
                    LogPresent = 0;
                    LogAbsent = 1.00;
                }
                else
                {
                    Detailed_LogStatus = "Full Day Leave Dedution for Category  Less Work Duration Setting For No Punch";
                    Log_Status = "L(" + LeaveStatus + ")LessWork";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "L(" + LeaveStatus + ")";
                    LogPresent = 0;
                    LogAbsent = 0.00;
                }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && objAttendanceLogs.WorkingHours == 0)
            {
                // An ordinary day with zero working hours that none of the deduction branches
                // above took is plain absent, with LogPresent left at 0.
                Detailed_LogStatus = "Did not come";
                Log_Status = "Absent";
                Log_DetailedStatusCode = Log_StatusCode = "A";
                LogAbsent = 1.00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && (App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay))
            {
                // Partial-day shifts use their own thresholds. WorkingHours is compared directly
                // with the ...Mins setting, so both hold the same unit. The absent test comes
                // before the half-present test. Example: with thresholds 120 and 240, 100 gives
                // absent, 200 gives half present and 300 gives neither.
                Detailed_LogStatus = "Absent for Less Work Duration for partial day";
                Log_Status = "Absent";
                Log_DetailedStatusCode = "APLD";
                Log_StatusCode = "A";
                LogAbsent = 1.00;
                // The penalty becomes 1 only when the less-duration absent penalty setting is on.
                if (App_Category_IsAbsentLessDInPenalty) { LogPenalty = 1.00; }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && (App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins_PartialDay))
            {
                // Half present for partial days. Unlike the absent branch above, it also requires
                // no short leave. A 0.5 penalty is added only when its setting is on.
                Detailed_LogStatus = "Half Present Less Work Duration for partial day";
                Log_Status = "1/2Present";
                Log_DetailedStatusCode = "½PPLD";
                Log_StatusCode = "½P";
                if (App_Category_IsHalfPresentLessDInPenalty) { LogPenalty = 0.50; }
                LogPresent = 0.50;
                LogAbsent = .50;
            }
            else if (App_Category_IsDeductLeaveWhenLessDurarion && Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Category_IsCalculateAbsentWorkdurationisLessThan && App_Category_IsDeductLeaveForZeroDuration == false && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins))
            {
                // Less-duration leave deduction for full days is tried in the order absent,
                // three-quarter, half, quarter. When the thresholds rise in that order, the lowest
                // matching band wins. It requires the zero-duration deduction to be off and the
                // day not to be a partial day; the call's return value does not change the status
                // set below.
                string strDeductType = "LessWorkDuration";
                DeductLeaveAsPerCategorySettings(strDeductType, ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus);

                // In the absent band, LOP gives 1 absent. Otherwise a full-day leave leaves both
                // fractions 0.
                if (App_Global_IsMarkedAsLOPLessWorkDuration == true)
                {
                    Detailed_LogStatus = "Full Day Absent for Category Less Work Duration Setting";
                    Log_Status = "A(" + LeaveStatus + ")";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "A(LOP)(" + LeaveStatus + ")";
                    LogPresent = 0;
                    LogAbsent = 1.00;
                }
                else
                {
                    Detailed_LogStatus = "Full Day Leave Dedution for Category  Less Work Duration Setting";
                    Log_Status = "L(" + LeaveStatus + ")LessWork";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "L(" + LeaveStatus + ")";
                    LogPresent = 0;
                    LogAbsent = 0.00;
                }


            }
            else if (App_Category_IsDeductLeaveWhenLessDurarion && Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Category_IsCalThreeFourForLessDuration && App_Category_IsDeductLeaveForZeroDuration == false && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins))
            {
                string strDeductType = "LessWorkDuration";
                DeductLeaveAsPerCategorySettings(strDeductType, ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus);
                if (App_Global_IsMarkedAsLOPLessWorkDuration == true)
                {
                    // In the three-quarter band the day gets 0.25 present in both cases. LOP adds
                    // 0.75 absent; otherwise the deducted leave covers the rest.
                    Detailed_LogStatus = "Three Fourth Absent for Category Less Work Duration Setting";
                    Log_Status = "¼P¾A(" + LeaveStatus + ")";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "¼P¾A(LOP)(" + LeaveStatus + ")";
                    LogPresent = 0.25;
                    LogAbsent = .75;
                }
                else
                {
                    Detailed_LogStatus = "Three Fourth Leave Dedution for Category  Less Work Duration Setting";
                    Log_Status = "¼P¾L(" + LeaveStatus + ")LessWork";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "¼P¾L(" + LeaveStatus + ")";
                    LogPresent = 0.25;
                    LogAbsent = 0.0;
                }

            }
            else if (App_Category_IsDeductLeaveWhenLessDurarion && Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Category_IsCalculateHalfForLessWorkDuration && App_Category_IsDeductLeaveForZeroDuration == false && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins))
            {
                string strDeductType = "LessWorkDuration";
                DeductLeaveAsPerCategorySettings(strDeductType, ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus);

                if (App_Global_IsMarkedAsLOPLessWorkDuration == true)
                {
                    // In the half band the day gets 0.5 present. LOP adds 0.5 absent; otherwise
                    // the leave covers the other half.
                    Detailed_LogStatus = "Half Day Absent for Category Less Work Duration Setting";
                    Log_Status = "½P½A(" + LeaveStatus + ")";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "½P½A(LOP)(" + LeaveStatus + ")";
                    LogPresent = 0.50;
                    LogAbsent = .50;
                }
                else
                {
                    Detailed_LogStatus = "Half Day Leave Dedution for Category  Less Work Duration Setting";
                    Log_Status = "½P(½L(" + LeaveStatus + "))LessWork";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "½P(½L(" + LeaveStatus + "))";
                    LogPresent = 0.50;
                    LogAbsent = 0.0;
                }

            }
            else if (App_Category_IsDeductLeaveWhenLessDurarion && Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Category_IsCalculateQuarterAbsentForLessWorkDuration && App_Category_IsDeductLeaveForZeroDuration == false && objAttendanceLogs.WorkingHours < App_Category_CalculateQuarterAbsentForLessWorkDurationMins))
            {
                string strDeductType = "LessWorkDuration";
                DeductLeaveAsPerCategorySettings(strDeductType, ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus);

                if (App_Global_IsMarkedAsLOPLessWorkDuration == true)
                {
                    // In the quarter band the day gets 0.75 present. LOP adds 0.25 absent;
                    // otherwise the leave covers the remaining quarter.
                    Detailed_LogStatus = "Quarter Day Absent for Category Less Work Duration Setting";
                    Log_Status = "¾P¼(" + LeaveStatus + ")";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "¾P¼(LOP)(" + LeaveStatus + ")";
                    LogPresent = 0.75;
                    LogAbsent = .25;
                }
                else
                {
                    Detailed_LogStatus = "Quarter Day Leave Dedution for Category  Less Work Duration Setting";
                    Log_Status = "¾P(¼L(" + LeaveStatus + "))LessWork";
                    Log_DetailedStatusCode = "ALD";
                    Log_StatusCode = "¾P(¼L(" + LeaveStatus + "))";
                    LogPresent = 0.75;
                    LogAbsent = 0.0;
                }


            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins))
            {
                // Without leave deduction, the same four duration bands mark absence directly, in
                // the same order. These branches are also reached when deduction is on but
                // IsDeductLeaveForZeroDuration is on too, because the deduction branches above
                // require that flag off.
                Detailed_LogStatus = "Absent for Less Work Duration";
                Log_Status = "Absent";
                Log_DetailedStatusCode = "ALD";
                Log_StatusCode = "A";
                LogAbsent = 1.00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins))
            {
                // The three-quarter band gives 0.25 present and 0.75 absent.
                Detailed_LogStatus = "Three Fourth Absent Less Work Duration";
                Log_Status = "3/4Absent";
                Log_DetailedStatusCode = "¼PLD";
                Log_StatusCode = "¼P";
                LogAbsent = .75;
                LogPresent = 0.25;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins))
            {
                // The half band gives 0.5 present and 0.5 absent.
                Detailed_LogStatus = "Half Present Less Work Duration";
                Log_Status = "1/2Present";
                Log_DetailedStatusCode = "½PLD";
                Log_StatusCode = "½P";
                LogAbsent = .50;
                LogPresent = .50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Category_IsCalculateQuarterAbsentForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateQuarterAbsentForLessWorkDurationMins))
            {
                // The quarter band gives 0.75 present and 0.25 absent.
                Detailed_LogStatus = "Qarter Absent Less Work Duration";
                Log_Status = "3/4Present";
                Log_DetailedStatusCode = "¾PLD";
                Log_StatusCode = "¾P";
                LogAbsent = .25;
                LogPresent = .75;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Shift_IsMarkHalfDayTime && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchInTime.Replace("(SE)", "")) >= App_Shift_MarkHalfDayTime && App_Shift_IsMarkHalfEarlyBy && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchOutTime.Replace("(SE)", "")) <= App_Shift_MarkHalfEarlyTime))
            {
                // Late arrival and early departure together make the whole day absent: in at or
                // after MarkHalfDayTime and out at or before MarkHalfEarlyTime. "(SE)" is stripped
                // from the punch times so they parse when joined to ProcessAttDate. A punch time
                // that does not parse makes Convert.ToDateTime throw.
                Detailed_LogStatus = "Full Absent for come after MarkHalfDayTime";
                Log_Status = "A";
                Log_DetailedStatusCode = "A";
                Log_StatusCode = "A";
                LogPresent = 0;
                LogAbsent = 1.00;
                // A penalty of 1 is added when arrival-after penalties are on.
                if (App_Category_IsShiftMarkAfterInPenalty) { LogPenalty = 1.00; }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchInTime.Replace("(SE)", "")) >= App_Shift_MarkThreeQuarterDayTime && App_Shift_MarkThreeQuarterDayTime.ToString("HH:mm") != "00:00")
            {
                // Arrival at or after MarkThreeQuarterDayTime gives 0.25 present, and a threshold
                // of "00:00" counts as unset. This test comes before the half-day time test.
                // Example: with half day at 10:00 and three-quarter at 12:00, a 12:30 arrival
                // gives 1/4P and a 10:30 arrival goes on to ½P.
                Detailed_LogStatus = "Quarter Present for come after MarkHalfDayTime";
                Log_Status = "1/4Present";
                Log_DetailedStatusCode = "3/4PLD";
                Log_StatusCode = "1/4P";
                LogPresent = 0.25;
                LogAbsent = .75;
                if (App_Category_IsShiftMarkAfterInPenalty)
                {
                    LogPenalty = 0.75;
                }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Shift_IsMarkHalfDayTime && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchInTime.Replace("(SE)", "")) >= App_Shift_MarkHalfDayTime && App_Shift_MarkHalfDayTime.ToString("HH:mm") != "00:00"))
            {
                // Arrival at or after MarkHalfDayTime gives half present, when that rule is
                // enabled and its time is not "00:00".
                Detailed_LogStatus = "Half Present for come after MarkHalfDayTime";
                Log_Status = "1/2Present";
                Log_DetailedStatusCode = "½PLD";
                Log_StatusCode = "½P";
                LogPresent = 0.50;
                LogAbsent = .50;
                if (App_Category_IsShiftMarkAfterInPenalty) { LogPenalty = 0.50; }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchInTime.Replace("(SE)", "")) >= App_Shift_MarkQuarterDayTime && App_Shift_MarkQuarterDayTime.ToString("HH:mm") != "00:00")
            {
                // Arrival at or after MarkQuarterDayTime gives 0.75 present, with a 0.25 penalty
                // when arrival penalties are on.
                Detailed_LogStatus = "Three Quarter Present for come after MarkHalfDayTime";
                Log_Status = "3/4Present";
                Log_DetailedStatusCode = "3/4PLD";
                Log_StatusCode = "3/4P";
                LogPresent = 0.75;
                LogAbsent = .25;
                if (App_Category_IsShiftMarkAfterInPenalty) { LogPenalty = 0.25; }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Shift_IsMarkHalfDayTime && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchInTime.Replace("(SE)", "")) >= App_Shift_MarkHalfDayTime && App_Shift_MarkThreeQuarterDayTime.ToString("HH:mm") != "00:00" && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchInTime.Replace("(SE)", "")) < App_Shift_MarkThreeQuarterDayTime))
            {
                // Arrival at or after MarkHalfDayTime but before a set MarkThreeQuarterDayTime
                // gives half present.
                Detailed_LogStatus = "Half Present for come after MarkHalfDayTime";
                Log_Status = "1/2Present";
                Log_DetailedStatusCode = "½PLD";
                Log_StatusCode = "½P";
                LogPresent = 0.50;
                LogAbsent = .50;
                if (App_Category_IsShiftMarkAfterInPenalty) { LogPenalty = 0.50; }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Shift_IsMarkHalfEarlyBy && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchOutTime.Replace("(SE)", "")) <= App_Shift_MarkHalfEarlyTime))
            {
                // Departure at or before MarkHalfEarlyTime gives half present. Unlike its
                // neighbours, this branch does not exclude short-leave days, and its penalty uses
                // the leave-before setting.
                Detailed_LogStatus = "Half Present for Leave after MarkHalfDayTime";
                Log_Status = "1/2Present";
                Log_DetailedStatusCode = "½PLD";
                Log_StatusCode = "½P";
                LogPresent = 0.50;
                LogAbsent = .50;
                if (App_Category_IsShiftMarkBeforeInPenalty) { LogPenalty = 0.50; }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnShortLeave) == false && Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Shift_IsThirdFourthEarlyBy && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchOutTime.Replace("(SE)", "")) <= App_Shift_MarkhirdFourthEarlyByDayTime))
            {
                // Departure at or before the three-fourth early time gives 0.75 present and 0.25
                // absent, with no penalty.
                Detailed_LogStatus = "Third Fourth Present For Leave After";
                Log_Status = "3/4P";
                Log_DetailedStatusCode = "3/4P";
                Log_StatusCode = "3/4P";
                LogPresent = 0.75;
                LogAbsent = .25;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus == "1.00" && objAttendanceLogs.WorkingHours == 0)
            {
                // Comp-off days come next. A full comp off ("1.00") with no work gets an L status,
                // and both fractions stay 0 because the comp off covers the day. The following
                // branches split full from partial comp offs and apply the partial-day and
                // full-day thresholds.
                Detailed_LogStatus = "on leave" + LeaveDesc;
                Log_Status = "on leave" + LeaveDesc;
                Log_DetailedStatusCode = "L" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus == "1.00" && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
            {
                // A full comp off with too little partial-day work gets an absent text but
                // StatusCode L. No fraction is set, so Present and Absent end at 0.
                Detailed_LogStatus = "Absent for Less Work Duration for partial day on leave" + LeaveDesc;
                Log_Status = "Absent on leave" + LeaveDesc;
                Log_DetailedStatusCode = "APLD" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus != "1.00" && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
            {
                // A partial comp off below the partial-day absent threshold gives 0 present and
                // 0.5 absent, with the comp off covering the rest.
                Detailed_LogStatus = "1/2 present for partial day on leave" + LeaveDesc;
                Log_Status = "½P on leave" + LeaveDesc;
                Log_DetailedStatusCode = "½P" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.00;
                LogAbsent = .50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus == "1.00" && App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins_PartialDay)
            {
                // A full comp off with partial-day work below the half threshold gives 0.5 present
                // and 0.5 absent.
                Detailed_LogStatus = "Half Present Less Work Duration for partial day on leave" + LeaveDesc;
                Log_Status = "1/2Present on leave" + LeaveDesc;
                Log_DetailedStatusCode = "½PPLD" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogAbsent = .50;
                LogPresent = .50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus == "1.00" && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
            {
                // A full comp off with work below the full-day absent threshold gets an L code,
                // with both fractions 0.
                Detailed_LogStatus = "Absent for Less Work Duration on leave" + LeaveDesc;
                Log_Status = "Absent On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus != "1.00" && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
            {
                // A partial comp off with work below the absent threshold sets only 0.5 absent.
                Detailed_LogStatus = "1/2Absent for Less Work Duration on leave" + LeaveDesc;
                Log_Status = "1/2Absent On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "1/2ALD" + LeaveDesc;
                Log_StatusCode = "½A" + LeaveDesc;
                LogAbsent = .50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus != "1.00" && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
            {
                // A partial comp off with work below the half threshold sets only 0.5 present.
                Detailed_LogStatus = "½Present on leave" + LeaveDesc;
                Log_Status = "½Present On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "½P" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus == "1.00" && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
            {
                // A full comp off with work below the half threshold gives 0.5 present and no
                // absence.
                Detailed_LogStatus = "Half Present Less Work Duration on leave" + LeaveDesc;
                Log_Status = "1/2Present On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "½PLD" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.50;
                LogAbsent = .00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.LeaveStatus == "1.00" && objAttendanceLogs.WorkingHours > 0)
            {
                // A full comp off with any work above zero and no threshold matched is a full
                // present with the comp-off description.
                Detailed_LogStatus = "Present On leave" + LeaveDesc;
                Log_Status = "Present On leave" + LeaveDesc;
                Log_DetailedStatusCode = "P" + LeaveDesc;
                Log_StatusCode = "P" + LeaveDesc;
                LogPresent = 1;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && objAttendanceLogs.WorkingHours == 0
                && Convert.ToBoolean(objAttendanceLogs.IsOnLeave))
            {
                // A weekly off that also has a leave and no work gets code WO followed by the
                // description, with both fractions 0. It comes before the leave branches, so such
                // a day is not counted as leave-absent.
                Detailed_LogStatus = "On WeeklyOff " + LeaveDesc;
                Log_Status = "On WeeklyOff " + LeaveDesc;
                Log_DetailedStatusCode = "WO " + LeaveDesc;
                Log_StatusCode = "WO " + LeaveDesc;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveStatus == "1.00" && objAttendanceLogs.WorkingHours == 0)
            {
                // Leave days follow the same pattern as comp offs. A full leave with no work is L
                // with both fractions 0.
                Detailed_LogStatus = "on leave" + LeaveDesc;
                Log_Status = "on leave" + LeaveDesc;
                Log_DetailedStatusCode = "L" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveTypeId2 == 0 && objAttendanceLogs.LeaveStatus != "1.00" && objAttendanceLogs.WorkingHours == 0)
            {
                // A single leave other than "1.00" with no work leaves the rest of the day absent.
                // The absence is fixed at 0.5 whatever the leave fraction is. A second leave
                // (LeaveTypeId2 above 0) skips this branch.
                Detailed_LogStatus = "on leave" + LeaveDesc;
                Log_Status = "on leave" + LeaveDesc;
                Log_DetailedStatusCode = "L" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
                LogAbsent = 0.5;
                LogPresent = 0.00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveStatus == "1.00" && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
            {
                // A full leave with partial-day work below the absent threshold gets an L code,
                // with no fraction set.
                Detailed_LogStatus = "Absent for Less Work Duration for partial day on leave" + LeaveDesc;
                Log_Status = "Absent on leave" + LeaveDesc;
                Log_DetailedStatusCode = "APLD" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveStatus != "1.00" && objAttendanceLogs.LeaveTypeId2 == 0 && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
            {
                // A partial single leave with partial-day work below the absent threshold gives
                // 0.5 absent.
                Detailed_LogStatus = "1/2Absent for Less Work Duration for partial day on leave" + LeaveDesc;
                Log_Status = "1/2Absent on leave" + LeaveDesc;
                Log_DetailedStatusCode = "1/2APLD" + LeaveDesc;
                Log_StatusCode = "½A" + LeaveDesc;
                LogAbsent = .50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveStatus != "1.00" && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours >= App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
            {
                // A partial leave with partial-day work at or above the absent threshold gives 0.5
                // present. This branch does not test LeaveTypeId2, so a day with two leaves can
                // match it.
                Detailed_LogStatus = "1/2 present for partial day on leave" + LeaveDesc;
                Log_Status = "½P on leave" + LeaveDesc;
                Log_DetailedStatusCode = "½P" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;

                LogPresent = 0.50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveStatus == "1.00" && App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins_PartialDay)
            {
                // A full leave with partial-day work below the half threshold gives 0.5 present
                // and no absence.
                Detailed_LogStatus = "Half Present Less Work Duration for partial day on leave" + LeaveDesc;
                Log_Status = "1/2Present on leave" + LeaveDesc;
                Log_DetailedStatusCode = "½PPLD" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;

                LogPresent = .50;
                LogAbsent = 0.00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveStatus == "1.00" && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
            {
                // A full leave with full-day work below the absent threshold gets an L code, with
                // both fractions 0.
                Detailed_LogStatus = "Absent for Less Work Duration on leave" + LeaveDesc;
                Log_Status = "Absent On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
            }
            else if ((Convert.ToBoolean(objAttendanceLogs.IsOnLeave) || Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday)) && objAttendanceLogs.LeaveStatus == "1.00" && App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins)
            {
                // A full leave or restricted holiday with work below the three-quarter threshold
                // gives 0.25 present and no absence.
                Detailed_LogStatus = "Quarter Day Present for Less Work Duration on leave" + LeaveDesc;
                Log_Status = "Quarter Day Present On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
                LogPresent = 0.25;
                LogAbsent = .00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.50 && App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins)
            {
                // A half leave with work below the three-quarter threshold: 0.25 present plus 0.25
                // absent plus the 0.5 leave make a whole day.
                Detailed_LogStatus = "Quarter Day Present for Less Work Duration on half day leave" + LeaveDesc;
                Log_Status = "Quarter Day Present  on half day Leave" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
                LogPresent = 0.25;
                LogAbsent = 0.25;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.25 && App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins)
            {
                // A quarter leave with work below the three-quarter threshold: 0.25 present, 0.5
                // absent and the 0.25 leave add up to 1. The texts reuse the half-day-leave
                // wording.
                Detailed_LogStatus = "Quarter Day Present for Less Work Duration on half day leave" + LeaveDesc;
                Log_Status = "Quarter Day Present  on half day Leave" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = "L" + LeaveDesc;
                LogPresent = 0.25;
                LogAbsent = 0.50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveTypeId2 == 0 && objAttendanceLogs.LeaveStatus != "1.00" && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
            {
                // A partial single leave with work below the absent threshold sets only 0.5
                // absent.
                Detailed_LogStatus = "1/2Absent for Less Work Duration on leave" + LeaveDesc;
                Log_Status = "1/2Absent On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "1/2ALD" + LeaveDesc;
                Log_StatusCode = "½A" + LeaveDesc;

                LogAbsent = .50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveTypeId2 == 0 && objAttendanceLogs.LeaveStatus != "1.00" && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
            {
                // A partial single leave with work below the half threshold gives 0.5 present. A
                // quarter leave also gets 0.25 absent, so 0.5 + 0.25 + 0.25 leave = 1. A half
                // leave needs no absence.
                Detailed_LogStatus = "½Present on leave" + LeaveDesc;
                Log_Status = "½Present On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "½P" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.50;
                LogAbsent = .00;
                if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.25)
                {
                    LogAbsent = 0.25;
                }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveTypeId2 == 0 && Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.50 && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours > App_Category_CalculateAbsentWorkdurationisLessThanMins && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
            {
                // A half single leave with work strictly between the absent and half thresholds
                // gives 0.5 present and no absence.
                Detailed_LogStatus = "Half Present  on leave" + LeaveDesc;
                Log_Status = "1/2Present On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "½P" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.50;
                LogAbsent = .00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveTypeId2 == 0 && objAttendanceLogs.LeaveStatus == "1.00" && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
            {
                // A full single leave with work below the half threshold gives 0.5 present.
                Detailed_LogStatus = "Half Present Less Work Duration on leave" + LeaveDesc;
                Log_Status = "1/2Present On Leave" + LeaveDesc;
                Log_DetailedStatusCode = "½PLD" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.50;
                LogAbsent = .00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) && objAttendanceLogs.LeaveTypeId2 == 0 && objAttendanceLogs.LeaveStatus == "1.00" && objAttendanceLogs.WorkingHours > 0)
            {
                // A full single leave with any work is a full present with the leave description.
                Detailed_LogStatus = "Present On leave" + LeaveDesc;
                Log_Status = "Present On leave" + LeaveDesc;
                Log_DetailedStatusCode = "P" + LeaveDesc;
                Log_StatusCode = "P" + LeaveDesc;
                LogPresent = 1;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) && objAttendanceLogs.WorkingHours == 0)
            {
                // A restricted holiday with no work gets codes that are only the description, with
                // fractions 0. The branches below apply the partial-day thresholds, then the
                // full-day ones, absent before half.
                Detailed_LogStatus = "on Restricted Holiday" + LeaveDesc;
                Log_Status = "on Restricted Holiday" + LeaveDesc;
                // Both codes are LeaveDesc alone, which is empty if LeaveStatus is none of the
                // four normalised strings.
                Log_DetailedStatusCode = Log_StatusCode = LeaveDesc;

            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
            {
                // A restricted holiday with partial-day work below the absent threshold counts 1
                // absent.
                Detailed_LogStatus = "Absent for Less Work Duration for partial day on Restricted Holiday" + LeaveDesc;
                Log_Status = "Absent on Restricted Holiday" + LeaveDesc;
                Log_DetailedStatusCode = "APLD" + LeaveDesc;
                Log_StatusCode = LeaveDesc;
                LogAbsent = 1.00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) && App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins_PartialDay)
            {
                // A restricted holiday with partial-day work below the half threshold gives 0.5
                // present and 0.5 absent.
                Detailed_LogStatus = "Half Present Less Work Duration for partial day on Restricted Holiday" + LeaveDesc;
                Log_Status = "1/2Present on Restricted Holiday" + LeaveDesc;
                Log_DetailedStatusCode = "½PPLD" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = .50;
                LogAbsent = 0.50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
            {
                // The same two grades with the full-day thresholds follow: below the absent
                // threshold gives 1 absent, below the half threshold gives 0.5 and 0.5.
                Detailed_LogStatus = "Absent for Less Work Duration on Restricted Holiday" + LeaveDesc;
                Log_Status = "Absent On Restricted Holiday" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = LeaveDesc;
                LogAbsent = 1.00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
            {
                Detailed_LogStatus = "Half Present Less Work Duration on Restricted Holiday" + LeaveDesc;
                Log_Status = "1/2Present On Restricted Holiday" + LeaveDesc;
                Log_DetailedStatusCode = "½PLD" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.50;
                LogAbsent = .50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) && objAttendanceLogs.WorkingHours > 0)
            {
                // A restricted holiday with any work and no threshold matched is a full present.
                Detailed_LogStatus = "Present On Restricted Holiday" + LeaveDesc;
                Log_Status = "Present On Restricted Holiday" + LeaveDesc;
                Log_DetailedStatusCode = "P" + LeaveDesc;
                Log_StatusCode = "P" + LeaveDesc;
                LogPresent = 1;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && (objAttendanceLogs.WorkingHours == 0))
            {
                // A comp off with no work gets codes that are only the description, with fractions
                // 0. This catches comp offs the earlier comp-off branches did not take, for
                // example a partial comp off with no work when the threshold branches are off.
                Detailed_LogStatus = "On Comp Off" + LeaveDesc;
                Log_Status = "On Comp Off" + LeaveDesc;
                Log_StatusCode = Log_DetailedStatusCode = "" + LeaveDesc;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
            {
                Detailed_LogStatus = "Absent for Less Work Duration for partial day on Comp Off" + LeaveDesc;
                Log_Status = "Absent on Comp Off" + LeaveDesc;
                Log_DetailedStatusCode = "APLD" + LeaveDesc;
                Log_StatusCode = "" + LeaveDesc;
                // A comp off with short partial-day work counts a full absence.
                LogAbsent = 1.00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins_PartialDay)
            {
                // A comp off with partial-day work below the half threshold gives 0.5 present and
                // 0.5 absent.
                Detailed_LogStatus = "Half Present Less Work Duration for partial day on Comp Off" + LeaveDesc;
                Log_Status = "1/2Present on Comp Off" + LeaveDesc;
                Log_DetailedStatusCode = "½PPLD" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.50;
                LogAbsent = .50;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
            {
                // A comp off with full-day work below the absent threshold counts a full absence.
                Detailed_LogStatus = "Absent for Less Work Duration on Comp Off" + LeaveDesc;
                Log_Status = "Absent On Comp Off" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = "" + LeaveDesc;
                LogAbsent = 1.00;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 1.00 && App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins)
            {
                // A full comp off with work below the three-quarter threshold gives 0.25 present
                // and no absence.
                Detailed_LogStatus = "Absent for Less Work Duration on Comp Off" + LeaveDesc;
                Log_Status = "Absent On Comp Off" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = "" + LeaveDesc;
                LogAbsent = .00;
                LogPresent = .25;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.50 && App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins)
            {
                // A half comp off below the three-quarter threshold: 0.25 present, 0.25 absent and
                // the 0.5 comp off make 1.
                Detailed_LogStatus = "Quater day Absent for Less Work Duration on Comp Off" + LeaveDesc;
                Log_Status = "Absent On Comp Off" + LeaveDesc;
                Log_DetailedStatusCode = "ALD" + LeaveDesc;
                Log_StatusCode = "" + LeaveDesc;
                LogAbsent = 0.25;
                LogPresent = .25;
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
            {
                // A comp off below the half threshold gives 0.5 present. A half comp off that is
                // also below the absent threshold adds 0.5 absent.
                Detailed_LogStatus = "Half Present Less Work Duration on Comp Off" + LeaveDesc;
                Log_Status = "1/2Present On Comp Off" + LeaveDesc;
                Log_DetailedStatusCode = "½PLD" + LeaveDesc;
                Log_StatusCode = "½P" + LeaveDesc;
                LogPresent = 0.50;
                if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.50 && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
                {
                    LogAbsent = 0.50;
                }
            }
            else if (Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) && objAttendanceLogs.WorkingHours > 0)
            {
                // A comp off with any work and no threshold matched is a full present.
                Detailed_LogStatus = "Present On Comp Off" + LeaveDesc;
                Log_Status = "Present On Comp Off" + LeaveDesc;
                Log_DetailedStatusCode = "P" + LeaveDesc;
                Log_StatusCode = "P" + LeaveDesc;
                LogPresent = 1;
            }

            else
            {
                // Holidays, weekly offs and ordinary worked days end up here. The sandwich rules
                // come first: prefix, then suffix, then both sides, each testing holiday before
                // weekly off. A prefix neighbour with status A, WOA or HOA, or with its boolean
                // absent flag set, makes the off day absent with code HOA or WOA.
                if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsPrefixMarkWOAndHAbsent && (MonthPrefixStatus == "A" || MonthPrefixStatus == "WOA" || MonthPrefixStatus == "HOA" || MonthPrefixIsAbsent == true))
                {
                    Detailed_LogStatus = "Prefix Holiday Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "HOA";
                    Log_StatusCode = "HOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsPrefixMarkWOAndHAbsent && (MonthPrefixStatus == "A" || MonthPrefixStatus == "WOA" || MonthPrefixStatus == "HOA" || MonthPrefixIsAbsent == true))
                {
                    Detailed_LogStatus = "Prefix Weekly Off Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "WOA";
                    Log_StatusCode = "WOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsPrefixMarkWOAndHAbsent && MonthPrefixAbsent == 0 && MonthPrefixLeaveAbsent > 0)
                {
                    // The second prefix test covers a neighbour with no absence but a leave-absent
                    // fraction. That fraction was zeroed above when leave is not counted in the
                    // sandwich.
                    Detailed_LogStatus = "Prefix Holiday Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "HOA";
                    Log_StatusCode = "HOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsPrefixMarkWOAndHAbsent && MonthPrefixAbsent == 0 && MonthPrefixLeaveAbsent > 0)
                {
                    Detailed_LogStatus = "Prefix Weekly Off Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "WOA";
                    Log_StatusCode = "WOA";
                    LogAbsent = 1.00;
                }
                // suffix     
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsSuffixMarkWOAndHAbsent && (MonthSuffixStatus == "A" || MonthSuffixStatus == "WOA" || MonthSuffixStatus == "HOA" || MonthSuffixIsAbsent == true))
                {
                    // The suffix rules mirror the prefix ones using the next day's values.
                    Detailed_LogStatus = "Suffix Holiday Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "HOA";
                    Log_StatusCode = "HOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsSuffixMarkWOAndHAbsent && (MonthSuffixStatus == "A" || MonthSuffixStatus == "WOA" || MonthSuffixStatus == "HOA" || MonthSuffixIsAbsent == true))
                {
                    Detailed_LogStatus = "Suffix Weekly Off Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "WOA";
                    Log_StatusCode = "WOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsSuffixMarkWOAndHAbsent && MonthSuffixAbsent == 0 && MonthSuffixLeaveAbsent > 0)
                {
                    Detailed_LogStatus = "Suffix Holiday Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "HOA";
                    Log_StatusCode = "HOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsSuffixMarkWOAndHAbsent && MonthSuffixAbsent == 0 && MonthSuffixLeaveAbsent > 0)
                {
                    Detailed_LogStatus = "Suffix Weekly Off Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "WOA";
                    Log_StatusCode = "WOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsBothMarkWOAndHAbsent && (((MonthPrefixStatus == "A" && MonthSuffixStatus == "A") || (MonthPrefixStatus == "A" && MonthSuffixIsAbsent == true) || (MonthSuffixStatus == "A" && MonthPrefixIsAbsent == true) || (MonthPrefixIsAbsent == true && MonthSuffixIsAbsent == true)) || ((MonthPrefixStatus == "WOA" && MonthSuffixStatus == "WOA") || (MonthPrefixStatus == "HOA" && MonthSuffixStatus == "HOA") || (MonthPrefixStatus == "WOA" && MonthSuffixStatus == "HOA") || (MonthPrefixStatus == "HOA" && MonthSuffixStatus == "WOA"))))
                {
                    // Both-sides rule: the off day is absent when both neighbours count as absent,
                    // by status A or by the boolean flag in any combination, or when both are WOA
                    // or HOA. Example: prefix status A with a suffix whose boolean absent flag is
                    // true matches.
                    Detailed_LogStatus = "Both Suffix and Prefix Holiday Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "HOA";
                    Log_StatusCode = "HOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsBothMarkWOAndHAbsent && (((MonthPrefixStatus == "A" && MonthSuffixStatus == "A") || (MonthPrefixStatus == "A" && MonthSuffixIsAbsent == true) || (MonthSuffixStatus == "A" && MonthPrefixIsAbsent == true) || (MonthPrefixIsAbsent == true && MonthSuffixIsAbsent == true)) || ((MonthPrefixStatus == "WOA" && MonthSuffixStatus == "WOA") || (MonthPrefixStatus == "HOA" && MonthSuffixStatus == "HOA") || (MonthPrefixStatus == "WOA" && MonthSuffixStatus == "HOA") || (MonthPrefixStatus == "HOA" && MonthSuffixStatus == "WOA"))))
                {
                    Detailed_LogStatus = "Both Suffix and Prefix Weekly Off Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "WOA";
                    Log_StatusCode = "WOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsBothMarkWOAndHAbsent && MonthSuffixAbsent == 0 && MonthPrefixAbsent == 0 && (MonthSuffixLeaveAbsent > 0 || MonthPrefixLeaveAbsent > 0))
                {
                    // Both-sides leave rule: neither neighbour has an absent fraction, and at
                    // least one has a leave-absent fraction.
                    Detailed_LogStatus = "Both Suffix and Prefix Holiday Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "HOA";
                    Log_StatusCode = "HOA";
                    LogAbsent = 1.00;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsBothMarkWOAndHAbsent && MonthSuffixAbsent == 0 && MonthPrefixAbsent == 0 && (MonthSuffixLeaveAbsent > 0 || MonthPrefixLeaveAbsent > 0))
                {
                    Detailed_LogStatus = "Both Suffix and Prefix Weekly Off Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "WOA";
                    Log_StatusCode = "WOA";
                    LogAbsent = 1.00;
                }

                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && objAttendanceLogs.WorkingHours == 0)
                {
                    // A plain holiday without work is HO with both fractions 0. The following
                    // holiday branches grade worked holidays by the partial-day thresholds, then
                    // the full-day ones.
                    Detailed_LogStatus = "On Holiday";
                    Log_Status = "On Holiday";
                    Log_DetailedStatusCode = "HO";
                    Log_StatusCode = "HO";
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
                {
                    // Short partial-day work on a holiday gets code HOA, but no fraction is set,
                    // so Present and Absent stay 0. The text "Absent on Holiday" is matched after
                    // the chain and turned back into HO when the less-duration WOA/HOA setting is
                    // off.
                    Detailed_LogStatus = "Absent for Less Work Duration for partial day on Holiday";
                    Log_Status = "Absent on Holiday";
                    Log_DetailedStatusCode = "APLD(HO)";
                    Log_StatusCode = "HOA";
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins_PartialDay)
                {
                    Detailed_LogStatus = "Half Present Less Work Duration for partial day on Holiday";
                    Log_Status = "1/2Present on Holiday";
                    Log_DetailedStatusCode = "½PPLD(HO)";
                    Log_StatusCode = "½P(HO)";
                    // Worked holidays set only present fractions; absent stays 0 because the day
                    // is an off day.
                    LogPresent = .50;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours > App_Category_CalculateHalfForLessWorkDurationMins_PartialDay)
                {
                    // Partial-day work strictly above the half threshold counts as a full present.
                    // Work exactly equal to the threshold matches neither this branch nor the one
                    // above, and goes on to the full-day tests.
                    Detailed_LogStatus = "Present On Holiday";
                    Log_Status = "Present On Holiday";
                    Log_DetailedStatusCode = "HOP";
                    Log_StatusCode = "HOP";
                    LogPresent = 1;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
                {
                    // Full-day thresholds on a holiday are tested in the order absent,
                    // three-quarter, half; after that, any work gives HOP.
                    Detailed_LogStatus = "Absent for Less Work Duration on Holiday";
                    Log_Status = "Absent On Holiday";
                    Log_DetailedStatusCode = "ALD(HO)";
                    Log_StatusCode = "HOA";
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins)
                {
                    Detailed_LogStatus = "Three Fourth Absent Less Work Duration on Holiday";
                    Log_DetailedStatusCode = "¼PLD";
                    Log_Status = "1/4Present On Holiday";
                    Log_StatusCode = "¼P(HO)";
                    // The three-quarter band on a holiday records only 0.25 present.
                    LogPresent = .25;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
                {
                    Detailed_LogStatus = "Half Present Less Work Duration on Holiday";
                    Log_Status = "1/2Present On Holiday";
                    Log_DetailedStatusCode = "½PLD(HO)";
                    Log_StatusCode = "½P(HO)";
                    LogPresent = .50;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.Holiday) && objAttendanceLogs.WorkingHours > 0)
                {
                    Detailed_LogStatus = "Present On Holiday";
                    Log_Status = "Present On Holiday";
                    Log_DetailedStatusCode = "HOP";
                    Log_StatusCode = "HOP";
                    LogPresent = 1;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && objAttendanceLogs.WorkingHours == 0)
                {
                    // Weekly offs follow the same sequence as holidays, with WO codes.
                    Detailed_LogStatus = "On WeeklyOff";
                    Log_Status = "On WeeklyOff";
                    Log_DetailedStatusCode = "WO";
                    Log_StatusCode = "WO";
                }

                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Shift_IsPartialDay && App_Category_IsCalculateAbsentWorkdurationisLessThan_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins_PartialDay)
                {
                    // As on holidays, this gives code WOA with zero fractions, turned back into WO
                    // later when that setting is off.
                    Detailed_LogStatus = "Absent for Less Work Duration for partial day on WeeklyOff";
                    Log_Status = "Absent on WeeklyOff";
                    Log_DetailedStatusCode = "APLD(WO)";
                    Log_StatusCode = "WOA";
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins_PartialDay)
                {
                    Detailed_LogStatus = "Half Present Less Work Duration for partial day on WeeklyOff";
                    Log_Status = "1/2Present on WeeklyOff";
                    Log_DetailedStatusCode = "½PPLD(WO)";
                    Log_StatusCode = "½P(WO)";
                    LogPresent = 0.50;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Shift_IsPartialDay && App_Category_IsCalculateHalfForLessWorkDuration_PartialDay && objAttendanceLogs.WorkingHours > App_Category_CalculateHalfForLessWorkDurationMins_PartialDay)
                {
                    Detailed_LogStatus = "Present On WeeklyOff";
                    Log_Status = "Present On WeeklyOff";
                    Log_DetailedStatusCode = "WOP";
                    Log_StatusCode = "WOP";
                    LogPresent = 1;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
                {
                    Detailed_LogStatus = "Absent for Less Work Duration on WeeklyOff";
                    Log_Status = "Absent On WeeklyOff";
                    Log_DetailedStatusCode = "ALD(WO)";
                    Log_StatusCode = "WOA";
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins)
                {
                    Detailed_LogStatus = "Three Fourth Absent Less Work Duration on WeeklyOff";
                    Log_DetailedStatusCode = "¼PLD";
                    Log_Status = "1/4Present On WeeklyOff";
                    Log_StatusCode = "¼P(WO)";
                    LogPresent = .25;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
                {
                    Detailed_LogStatus = "Half Present Less Work Duration on WeeklyOff";
                    Log_Status = "1/2Present On WeeklyOff";
                    Log_DetailedStatusCode = "½PLD(WO)";
                    Log_StatusCode = "½P(WO)";
                    LogPresent = 0.50;
                }
                else if (Convert.ToBoolean(objAttendanceLogs.WeeklyOff) && objAttendanceLogs.WorkingHours > 0)
                {
                    Detailed_LogStatus = "Present On WeeklyOff";
                    Log_Status = "Present On WeeklyOff";
                    Log_DetailedStatusCode = "WOP";
                    Log_StatusCode = "WOP";
                    LogPresent = 1;
                }
                else if (App_Category_IsDeduct_Le_Ab_LateByMins && App_Category_IsMarkHalfDay_LateBy && App_Category_LateEarlyRecurringType == "Daily Basis" && objAttendanceLogs.LateAppearBy >= App_Category_MarkHalfDay_LateByMins)
                {
                    // Ordinary worked days now go through the daily late and early rules. Lateness
                    // of at least the half-day minutes gives half present. If early departure also
                    // reaches its half-day minutes, the day becomes fully absent. The penalty
                    // rises to 1 only when both the late and early penalty settings are on;
                    // otherwise it keeps any late penalty.
                    Detailed_LogStatus = "Mark Half Day Late By";
                    Log_Status = "1/2Present";
                    Log_DetailedStatusCode = "½PL";
                    Log_StatusCode = "½P";
                    LogPresent = 0.50;
                    LogAbsent = .50;
                    if (App_Category_IsDailyLateByMinsInPenalty) { LogPenalty = 0.50; }

                    if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsMarkHalfDay_EarlyGoing && objAttendanceLogs.EarlyDepartureBy >= App_Category_MarkHalfDay_EarlyGoing)
                    {
                        Detailed_LogStatus = "Mark Half Day Late By and  Mark Half Day Early By";
                        Log_Status = "½Absent+½Absent";
                        Log_DetailedStatusCode = "½A+½A";
                        Log_StatusCode = "½A+½A";
                        LogPresent = 0;
                        LogAbsent = 1.00;
                        if (App_Category_IsDailyLateByMinsInPenalty && App_Category_IsDailyEarlyByMinsInPenalty) { LogPenalty = 1.00; }
                    }
                }
                else if (!IsAlreadyContinuousLatePunished && App_Category_IsDeductCon_Le_Ab_LateByDays && App_Category_IsMark
                    && LateByCount >= App_Category_LateDay && objAttendanceLogs.LateAppearBy > 0 && App_Category_AbsentType == "Half Day")
                {

                    // Continuous late, half-day mark. It applies once LateByCount reaches
                    // App_Category_LateDay, today is late, and IsAlreadyContinuousLatePunished is
                    // false.
                    Detailed_LogStatus = "Continuous Late Half Day Present";
                    Log_Status = "1/2Present";
                    Log_DetailedStatusCode = "½PCL";
                    Log_StatusCode = "½P";
                    LogPresent = 0.50;
                    LogAbsent = .50;
                    // A 0.5 penalty is added when continuous-late penalties are on.
                    if (App_Category_IsContiLateInPenalty) { LogPenalty = 0.5; }
                }

                else if (!IsAlreadyContinuousLatePunished && App_Category_IsDeductCon_Le_Ab_LateByDays && App_Category_IsDeductContiLateLeave
                    && LateByCount >= App_Category_DeductContiLateLeaveLateFor && App_Category_DeductContiLateLeaveDay == "Half Day"
                    && DeductLeaveAsPerCategorySettings("ContinuousLate", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    // DeductLeaveAsPerCategorySettings runs inside the condition, after the other
                    // tests, because && short-circuits. When it returns false this branch is
                    // skipped and the next else-if is tried, which may call it again with another
                    // deduct type. LOP marks the other half absent; otherwise the deducted half
                    // leave covers it.
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        Detailed_LogStatus = "Continuous Late Half Day Present for LOP Leave";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PCL";
                        Log_StatusCode = "½P(LOP)";
                        LogPresent = 0.50;
                        LogAbsent = .50;
                    }
                    else
                    {
                        Detailed_LogStatus = "Continuous Late Half Day Leave Deduction";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "L_CL";
                        Log_StatusCode = "½P(½L(" + LeaveStatus + ")";
                        LogPresent = 0.50;
                        LogAbsent = .00;
                    }
                }
                else if (!IsAlreadyContinuousEarlyPunished && App_Category_IsDeductCon_Le_Ab_EarlyByDays && App_Category_IsDeductContiEarlyLeave
                   && EarlyByCount >= App_Category_DeductContiEarlyLeaveEarlyFor && App_Category_DeductContiEarlyLeaveDay == "Half Day"
                   && DeductLeaveAsPerCategorySettings("ContinuousEarly", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    // Continuous early, half-day leave deduction. It has the same structure as the
                    // continuous late one but is keyed on EarlyByCount.
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        Detailed_LogStatus = "Continuous Early Half Day Present for LOP Leave";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PCL";
                        Log_StatusCode = "½P(LOP)";
                        LogPresent = 0.50;
                        LogAbsent = .50;
                    }
                    else
                    {
                        Detailed_LogStatus = "Continuous Early Half Day Leave Deduction";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "L_CL";
                        Log_StatusCode = "½P(½L(" + LeaveStatus + ")";
                        LogPresent = 0.50;
                        LogAbsent = .00;
                    }
                }
                else if (!IsAlreadyContinuousLatePunished && App_Category_IsDeductCon_Le_Ab_LateByDays && App_Category_IsMark
                   && LateByCount >= App_Category_LateDay && App_Category_AbsentType == "Full Day")
                {
                    // Continuous late, full-day mark. Unlike the half-day mark, it does not
                    // require today to be late.
                    Detailed_LogStatus = "Continuous Late Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "ACL";
                    Log_StatusCode = "A";
                    LogAbsent = 1.00;
                    if (App_Category_IsContiLateInPenalty) { LogPenalty = 1.00; }
                }
                else if (!IsAlreadyContinuousLatePunished && App_Category_IsDeductCon_Le_Ab_LateByDays && App_Category_IsDeductContiLateLeave && LateByCount >= App_Category_DeductContiLateLeaveLateFor
                && App_Category_DeductContiLateLeaveDay == "Full Day"
                && DeductLeaveAsPerCategorySettings("ContinuousLate", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        // Full-day continuous late deduction: LOP gives 1 absent; otherwise the
                        // full leave leaves both fractions 0.
                        Detailed_LogStatus = "Continuous Late Absent for LOP Leave";
                        Log_Status = "Absent";
                        Log_DetailedStatusCode = "ACL";
                        Log_StatusCode = "A(LOP)";
                        LogAbsent = 1.00;
                    }
                    else
                    {
                        Detailed_LogStatus = "Continuous Late Full Day Leave Deduction";
                        Log_Status = "ADLConL";
                        Log_DetailedStatusCode = "L_CL";
                        Log_StatusCode = "L(" + LeaveStatus + ")";
                        LogAbsent = 0.00;
                    }
                }
                else if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsDeductEarlyByLeave && App_Category_LateEarlyRecurringType == "Daily Basis" && objAttendanceLogs.EarlyDepartureBy >= App_Category_DeductEarlyByLeaveEarlyFor && App_Category_DeductEarlyByLeaveDay == "Half Day"
                    && DeductLeaveAsPerCategorySettings("EarlyByMins", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        // Daily early-by-minutes deduction for a half day: LOP gives 0.5 absent;
                        // otherwise the half leave covers the gap.
                        Detailed_LogStatus = "Mark Half Day Early By for LOP Leave";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PE";
                        Log_StatusCode = "½P(LOP)";
                        LogPresent = 0.50;
                        LogAbsent = .50;
                    }
                    else
                    {
                        Detailed_LogStatus = "Half Day Leave Dedution for Early By Mins";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PE";
                        Log_StatusCode = "½P(½L(" + LeaveStatus + ")";
                        LogPresent = 0.50;
                        LogAbsent = .00;
                    }
                }
                else if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsDeductEarlyByLeave && App_Category_LateEarlyRecurringType == "Daily Basis" && objAttendanceLogs.EarlyDepartureBy >= App_Category_DeductEarlyByLeaveEarlyFor && App_Category_DeductEarlyByLeaveDay == "Full Day"
                    && DeductLeaveAsPerCategorySettings("EarlyByMins", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        // Full-day early deduction: LOP gives 0 present and 1 absent; otherwise
                        // the full leave leaves both fractions 0.
                        Detailed_LogStatus = "Mark Full Day Absent Early By for LOP Leave";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "AE";
                        Log_StatusCode = "A(LOP)";
                        LogPresent = 0.00;
                        LogAbsent = 1.00;
                    }
                    else
                    {
                        Detailed_LogStatus = "Full Day Leave Dedution for Early By Mins";
                        Log_Status = "L";
                        Log_DetailedStatusCode = "E_MIL";
                        Log_StatusCode = "L(" + LeaveStatus + ")";
                        LogPresent = 0.0;
                        LogAbsent = 0.00;
                    }
                }
                else if (!IsAlreadyContinuousEarlyPunished && App_Category_IsDeductCon_Le_Ab_EarlyByDays && App_Category_IsMarkConEarly
                    && EarlyByCount >= App_Category_ConEarlyDay && App_Category_AbsentTypeConEarly == "Full Day")
                {
                    // Continuous early marks, full day before half day, apply once EarlyByCount
                    // reaches App_Category_ConEarlyDay. The penalty follows
                    // App_Category_IsContiEarlyInPenalty.
                    Detailed_LogStatus = "Continuous Early Absent";
                    Log_Status = "Absent";
                    Log_DetailedStatusCode = "ACL";
                    Log_StatusCode = "A";
                    LogAbsent = 1.00;
                    if (App_Category_IsContiEarlyInPenalty) { LogPenalty = 1.00; }
                }
                else if (!IsAlreadyContinuousEarlyPunished && App_Category_IsDeductCon_Le_Ab_EarlyByDays && App_Category_IsMarkConEarly
                 && EarlyByCount >= App_Category_ConEarlyDay && App_Category_AbsentTypeConEarly == "Half Day")
                {
                    Detailed_LogStatus = "Continuous Early  Half Day Present";
                    Log_Status = "1/2Present";
                    Log_DetailedStatusCode = "½PCL";
                    Log_StatusCode = "½P";
                    LogPresent = 0.50;
                    LogAbsent = .50;
                    if (App_Category_IsContiEarlyInPenalty) { LogPenalty = 0.50; }
                }
                else if (!IsAlreadyContinuousEarlyPunished && App_Category_IsDeductCon_Le_Ab_EarlyByDays && App_Category_IsDeductContiEarlyLeave && EarlyByCount >= App_Category_DeductContiEarlyLeaveEarlyFor
                    && App_Category_DeductContiEarlyLeaveDay == "Full Day"
                    && DeductLeaveAsPerCategorySettings("ContinuousEarly", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        // Full-day continuous early deduction: LOP gives 1 absent; otherwise both
                        // fractions are 0.
                        Detailed_LogStatus = "Continuous Early Absent for LOP Leave";
                        Log_Status = "Absent";
                        Log_DetailedStatusCode = "ACL";
                        Log_StatusCode = "A(LOP)";
                        LogAbsent = 1.00;
                    }
                    else
                    {
                        Detailed_LogStatus = "Continuous Early Full Day Leave Deduction";
                        Log_Status = "L(" + LeaveStatus + ")ContinuousEarly";
                        Log_DetailedStatusCode = "L_CL";
                        Log_StatusCode = "L(" + LeaveStatus + ")";
                        LogAbsent = 0.00;
                    }
                }
                else if (App_Category_IsDeduct_Le_Ab_LateByMins && App_Category_IsDeductLateByLeave && App_Category_LateEarlyRecurringType == "Daily Basis" && objAttendanceLogs.LateAppearBy >= App_Category_DeductLateByLeaveLateFor && App_Category_DeductLateByLeaveDay == "Half Day"
                    && DeductLeaveAsPerCategorySettings("LateByMins", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        // Daily late-by-minutes half-day deduction. If early departure also
                        // reaches its half-day deduction threshold, a second deduction of type
                        // EarlyByMins runs and the other half is replaced too. With LOP both
                        // halves become absent (0 present, 1 absent). Without it, the early half
                        // becomes leave and 0.5 stays absent.
                        Detailed_LogStatus = "Mark Half Day Late By for LOP Leave";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PL";
                        Log_StatusCode = "½P(LOP)";
                        LogPresent = .50;
                        LogAbsent = .50;
                        if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsDeductEarlyByLeave && App_Category_LateEarlyRecurringType == "Daily Basis" && objAttendanceLogs.EarlyDepartureBy >= App_Category_DeductEarlyByLeaveEarlyFor && App_Category_DeductEarlyByLeaveDay == "Half Day")
                        {
                            string strDeductTypeEarly = "EarlyByMins";
                            if (DeductLeaveAsPerCategorySettings(strDeductTypeEarly, ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                            {
                                if (App_Global_IsMarkedAsLOP == true)
                                {
                                    Detailed_LogStatus = "Mark Half Day Late By and  Mark Half Day Early By";
                                    Log_Status = "½Absent+½Absent";
                                    Log_DetailedStatusCode = "½A+½A";
                                    Log_StatusCode = "½A+½A";
                                    LogPresent = 0;
                                    LogAbsent = 1.00;
                                }
                                else
                                {
                                    Detailed_LogStatus = "Mark Half Day Late By and  Deduct Half Day leave Early By";
                                    Log_Status = "½Absent+½L";
                                    Log_DetailedStatusCode = "½A+½L";
                                    Log_StatusCode = "½A+½L";
                                    LogPresent = 0;
                                    LogAbsent = 0.50;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without LOP the late half is covered by leave. A second EarlyByMins
                        // deduction that succeeds then sets 0 present and 0.5 absent, whichever
                        // way the LOP flag reads.
                        Detailed_LogStatus = "Half Day Leave Dedution for Late By Mins";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PL";
                        Log_StatusCode = "½P(L)";
                        LogPresent = 0.50;
                        LogAbsent = .00;
                        if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsDeductEarlyByLeave && App_Category_LateEarlyRecurringType == "Daily Basis" && objAttendanceLogs.EarlyDepartureBy >= App_Category_DeductEarlyByLeaveEarlyFor && App_Category_DeductEarlyByLeaveDay == "Half Day")
                        {
                            string strDeductTypeEarly = "EarlyByMins";
                            if (DeductLeaveAsPerCategorySettings(strDeductTypeEarly, ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                            {
                                if (App_Global_IsMarkedAsLOP == true)
                                {
                                    Detailed_LogStatus = "Deduct Half Day leave Late By and  Mark Half Day Early By";
                                    Log_Status = "½Leave+½Absent";
                                    Log_DetailedStatusCode = "½L+½A";
                                    Log_StatusCode = "½L+½A";
                                    LogPresent = 0;
                                    LogAbsent = .5;
                                }
                                else
                                {
                                    Detailed_LogStatus = "Deduct Half Day leave Late By and  Deduct Half Day leave Early By";
                                    Log_Status = "½Leave+½Absent";
                                    Log_DetailedStatusCode = "½L+½A";
                                    Log_StatusCode = "½L+½A";
                                    LogPresent = 0;
                                    LogAbsent = 0.5;
                                }
                            }
                        }
                    }
                }
                else if (App_Category_IsDeduct_Le_Ab_LateByMins && App_Category_IsDeductLateByLeave && objAttendanceLogs.LateAppearBy >= App_Category_DeductLateByLeaveLateFor && App_Category_LateEarlyRecurringType == "Daily Basis" && App_Category_DeductLateByLeaveDay == "Full Day"
                    && DeductLeaveAsPerCategorySettings("LateByMins", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        // Full-day late deduction: LOP gives 1 absent; otherwise the full leave
                        // leaves both fractions 0.
                        Detailed_LogStatus = "Full Day Late By for LOP Leave";
                        Log_Status = "A";
                        Log_DetailedStatusCode = "AL";
                        Log_StatusCode = "A(LOP)";
                        LogPresent = .00;
                        LogAbsent = 1.00;
                    }
                    else
                    {
                        Detailed_LogStatus = "Full Day Leave Dedution for Late By Mins";
                        Log_Status = "L";
                        Log_DetailedStatusCode = "L_MIL";
                        Log_StatusCode = "L(" + LeaveStatus + ")";
                        LogPresent = .00;
                        LogAbsent = 0.00;
                    }
                }
                else if (objAttendanceLogs.AttCalculationPunch != null && objAttendanceLogs.AttCalculationPunch.Count == 1 && App_Category_ForSinglePunch == "No System Entry (S.E) +Present")
                {
                    // A single punch under "No System Entry (S.E) +Present" that reaches the
                    // fallback is fully present. If the arrival is at or after MarkHalfDayTime and
                    // that rule is on, it becomes half present instead.
                    Detailed_LogStatus = "Present";
                    Log_Status = "Present";
                    Log_DetailedStatusCode = "P";
                    Log_StatusCode = "P";
                    LogPresent = 1;
                    if (Convert.ToBoolean(objAttendanceLogs.IsOnLeave) == false && Convert.ToBoolean(objAttendanceLogs.WeeklyOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnCompOff) == false && Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday) == false && Convert.ToBoolean(objAttendanceLogs.Holiday) == false && Convert.ToBoolean(objAttendanceLogs.IsPartialDay) == false && (App_Shift_IsMarkHalfDayTime && Convert.ToDateTime(objAttendanceLogs.ProcessAttDate + " " + objAttendanceLogs.PunchInTime) >= App_Shift_MarkHalfDayTime))
                    {
                        Detailed_LogStatus = "Half Present for come after MarkHalfDayTime";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PLD";
                        Log_StatusCode = "½P";
                        LogPresent = 0.50;
                        LogAbsent = .50;
                        if (App_Category_IsShiftMarkAfterInPenalty) { LogPenalty = 0.50; }
                    }
                }
                else if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsMarkHalfDay_EarlyGoing && App_Category_LateEarlyRecurringType == "Daily Basis" && objAttendanceLogs.EarlyDepartureBy >= App_Category_MarkHalfDay_EarlyGoing)
                {
                    // Daily early departure of at least the half-day minutes gives half present.
                    // It is tested only after the single-punch rule above.
                    Detailed_LogStatus = "Mark Half Day Early By";
                    Log_Status = "1/2Present";
                    Log_DetailedStatusCode = "½PE";
                    Log_StatusCode = "½P";
                    LogPresent = 0.50;
                    LogAbsent = .50;
                    if (App_Category_IsDailyEarlyByMinsInPenalty) { LogPenalty = 0.50; }
                }
                else if (IsAlreadyContinuousLatePunished && objAttendanceLogs.LateAppearBy > 0 && App_Category_IsDeductCon_Le_Ab_LateByDays && App_Category_IsDeductContiLateLeave
                    && DeductLeaveAsPerCategorySettings("ContinuousLate", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    // Continuous late that was already punished and recurs today, with leave
                    // deduction on. App_Category_DeductContiLateLeaveDay chooses half or full day,
                    // and the LOP flag chooses absence or leave cover.
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        if (App_Category_DeductContiLateLeaveDay == "Half Day")
                        {
                            Detailed_LogStatus = "Half Day Present for Cotinuous Late Recurring for LOP Leave";
                            Log_Status = "½P";
                            Log_DetailedStatusCode = "½PCL";
                            Log_StatusCode = "½P(LOP)";
                            LogPresent = 0.50;
                            LogAbsent = .50;
                        }
                        else
                        {
                            Detailed_LogStatus = "Full Day Absent for Cotinuous Late Recurring";
                            Log_Status = "A";
                            Log_DetailedStatusCode = "ACL";
                            Log_StatusCode = "A(LOP)";
                            LogPresent = 0.00;
                            LogAbsent = 1.00;
                        }
                    }
                    else if (App_Category_DeductContiLateLeaveDay == "Half Day")
                    {
                        Detailed_LogStatus = "Half Day Leave Dedution for Cotinuous Late Recurring";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PCL";
                        Log_StatusCode = "½P(L)";
                        LogPresent = 0.50;
                        LogAbsent = .00;
                    }
                    else
                    {
                        Detailed_LogStatus = "Full Day Leave Dedution for Cotinuous Late Recurring";
                        Log_Status = "L";
                        Log_DetailedStatusCode = "ADLConL";
                        Log_StatusCode = "L";
                        LogPresent = 0.00;
                        LogAbsent = 0.00;
                    }
                }
                else if (IsAlreadyContinuousLatePunished && objAttendanceLogs.LateAppearBy > 0 && App_Category_IsDeductCon_Le_Ab_LateByDays && App_Category_IsMark)
                {
                    // Recurring continuous late, marked without leave. A positive
                    // App_Category_RecurringLateAbsentValue of exactly 0.5 or 1.0 picks half or
                    // full absence; any other positive value matches neither inner test and
                    // assigns nothing. A value of 0 or less falls back to App_Category_AbsentType.
                    if (App_Category_RecurringLateAbsentValue > 0)
                    {

                        if (App_Category_RecurringLateAbsentValue == 0.50)
                        {
                            Detailed_LogStatus = "Half Day Present for Cotinuous Late Recurring";
                            Log_Status = "½P";
                            Log_DetailedStatusCode = "½PCL";
                            Log_StatusCode = "½P";
                            LogPresent = 0.50;
                            LogAbsent = .50;
                            if (App_Category_IsHalfPresentLRecInPenalty) { LogPenalty = 0.50; }
                        }
                        else if (App_Category_RecurringLateAbsentValue == 1.00)
                        {
                            Detailed_LogStatus = "Full Day Absent for Cotinuous Late Recurring";
                            Log_Status = "A";
                            Log_DetailedStatusCode = "ACL";
                            Log_StatusCode = "AP";
                            LogPresent = 0.00;
                            LogAbsent = 1.00;
                            if (App_Category_IsAbsentLRecInPenalty) { LogPenalty = 1.00; }
                        }
                    }
                    else
                        if (App_Category_AbsentType == "Half Day")
                    {
                        Detailed_LogStatus = "Half Day Present for Cotinuous Late Recurring";
                        Log_Status = "½P";
                        Log_DetailedStatusCode = "½PCL";
                        Log_StatusCode = "½P";
                        LogPresent = 0.50;
                        LogAbsent = .50;
                        if (App_Category_IsHalfPresentLRecInPenalty) { LogPenalty = 0.50; }
                    }
                    else
                    {
                        Detailed_LogStatus = "Full Day Absent for Cotinuous Late Recurring";
                        Log_Status = "A";
                        Log_DetailedStatusCode = "ACL";
                        Log_StatusCode = "AP";
                        LogPresent = 0.00;
                        LogAbsent = 1.00;
                        if (App_Category_IsAbsentLRecInPenalty) { LogPenalty = 1.00; }
                    }
                }
                else if (IsAlreadyContinuousEarlyPunished && objAttendanceLogs.EarlyDepartureBy > 0 && App_Category_IsDeductCon_Le_Ab_EarlyByDays && App_Category_IsDeductContiEarlyLeave
                    && DeductLeaveAsPerCategorySettings("ContinuousEarly", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    // Recurring continuous early with leave deduction mirrors the late version.
                    // Here the LOP cases also apply the recurring-early penalty settings.
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        if (App_Category_DeductContiEarlyLeaveDay == "Half Day")
                        {
                            Detailed_LogStatus = "Half Day Present for Cotinuous Early Recurring for LOP Leave";
                            Log_Status = "½P";
                            Log_DetailedStatusCode = "½PCL";
                            Log_StatusCode = "½P(LOP)";
                            LogPresent = 0.50;
                            LogAbsent = .50;
                            if (App_Category_IsHalfPresentERecInPenalty) { LogPenalty = 0.50; }
                        }
                        else
                        {
                            Detailed_LogStatus = "Full Day Absent for Cotinuous Early Recurring";
                            Log_Status = "A";
                            Log_DetailedStatusCode = "ACL";
                            Log_StatusCode = "A(LOP)";
                            LogPresent = 0.00;
                            LogAbsent = 1.00;
                            if (App_Category_IsAbsentERecInPenalty) { LogPenalty = 1.00; }
                        }
                    }
                    else
                        if (App_Category_DeductContiEarlyLeaveDay == "Half Day")
                    {
                        Detailed_LogStatus = "Half Day Leave Dedution for Cotinuous Early Recurring";
                        Log_Status = "½P";
                        Log_DetailedStatusCode = "½PCL";
                        Log_StatusCode = "½P(½L(" + LeaveStatus + ")";
                        LogPresent = 0.50;
                        LogAbsent = .00;
                    }
                    else
                    {
                        Detailed_LogStatus = "Full Day Leave Dedution for Cotinuous Early Recurring";
                        Log_Status = "L(" + LeaveStatus + ")CotinuousEarly";
                        Log_DetailedStatusCode = "ADLConL";
                        Log_StatusCode = "L(" + LeaveStatus + ")";
                        LogPresent = 0.00;
                        LogAbsent = 0.00;
                    }
                }
                else if (IsAlreadyContinuousEarlyPunished && objAttendanceLogs.EarlyDepartureBy > 0 && App_Category_IsDeductCon_Le_Ab_EarlyByDays && App_Category_IsMarkConEarly)
                {
                    // Recurring continuous early marked without leave mirrors the late version,
                    // using App_Category_RecurringEarlyAbsentValue and
                    // App_Category_AbsentTypeConEarly.
                    if (App_Category_RecurringEarlyAbsentValue > 0)
                    {

                        if (App_Category_RecurringEarlyAbsentValue == 0.50)
                        {
                            Detailed_LogStatus = "Half Day Present for Cotinuous Early Recurring";
                            Log_Status = "½P";
                            Log_DetailedStatusCode = "½PCL";
                            Log_StatusCode = "½P";
                            LogPresent = 0.50;
                            LogAbsent = .50;
                            if (App_Category_IsHalfPresentERecInPenalty) { LogPenalty = 0.50; }
                        }
                        else if (App_Category_RecurringEarlyAbsentValue == 1.00)
                        {
                            Detailed_LogStatus = "Full Day Absent for Cotinuous Early Recurring";
                            Log_Status = "A";
                            Log_DetailedStatusCode = "ACL";
                            Log_StatusCode = "A";
                            LogPresent = 0.00;
                            LogAbsent = 1.00;
                            if (App_Category_IsAbsentERecInPenalty) { LogPenalty = 1.00; }
                        }
                    }

                    else
                        if (App_Category_AbsentTypeConEarly == "Half Day")
                    {
                        Detailed_LogStatus = "Half Day Present for Cotinuous Early Recurring";
                        Log_Status = "½P";
                        Log_DetailedStatusCode = "½PCL";
                        Log_StatusCode = "½P";
                        LogPresent = 0.50;
                        LogAbsent = .50;
                        if (App_Category_IsHalfPresentERecInPenalty) { LogPenalty = 0.50; }
                    }
                    else
                    {
                        Detailed_LogStatus = "Full Day Absent for Cotinuous Early Recurring";
                        Log_Status = "A";
                        Log_DetailedStatusCode = "ACL";
                        Log_StatusCode = "A";
                        LogPresent = 0.00;
                        LogAbsent = 1.00;
                        if (App_Category_IsAbsentERecInPenalty) { LogPenalty = 1.00; }
                    }

                }
                else if (App_Category_IsDeduct_Le_Ab_LateByMins && App_Category_IsMarkHalfDay_LateBy && App_Category_LateEarlyRecurringType == "Monthly Basis" && LateByMonthMins >= App_Category_MarkHalfDay_LateByMins)
                {
                    // A monthly late total at or over the half-day minutes gives half present. The
                    // excess goes into both LateByAdjustment and LateByMonthMins, so the next late
                    // day starts from it. Example: a total of 75 with a threshold of 60 leaves 15
                    // in both.
                    objAttendanceLogs.LateByAdjustment = Convert.ToInt32(LateByMonthMins - App_Category_MarkHalfDay_LateByMins);
                    LateByMonthMins = Convert.ToInt32(LateByMonthMins - App_Category_MarkHalfDay_LateByMins);
                    Detailed_LogStatus = "Mark Half Day Late By";
                    Log_Status = "1/2Present";
                    Log_DetailedStatusCode = "½PL";
                    Log_StatusCode = "½P";
                    LogPresent = 0.50;
                    LogAbsent = .50;
                    if (App_Category_IsDailyLateByMinsInPenalty) { LogPenalty = 0.50; }
                }
                else if (App_Category_IsDeduct_Le_Ab_LateByMins && App_Category_IsDeductLateByLeave && App_Category_LateEarlyRecurringType == "Monthly Basis" && LateByMonthMins >= App_Category_DeductLateByLeaveLateFor && App_Category_DeductLateByLeaveDay == "Half Day"
                    && DeductLeaveAsPerCategorySettings("LateByMins", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    // Monthly late half-day deduction. LateByAdjustment receives the excess over
                    // the deduction threshold, while LateByMonthMins keeps its total in this
                    // branch.
                    objAttendanceLogs.LateByAdjustment = Convert.ToInt32(LateByMonthMins - App_Category_DeductLateByLeaveLateFor);
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        Detailed_LogStatus = "Mark Half Day Late By for LOP Leave";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PL";
                        Log_StatusCode = "½P(LOP)";
                        LogPresent = .50;
                        LogAbsent = .50;
                    }
                    else
                    {
                        Detailed_LogStatus = "Half Day Leave Dedution for Late By Mins";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "L_MIL";
                        Log_StatusCode = "½P(½L(" + LeaveStatus + ")";
                        LogPresent = .50;
                        LogAbsent = 0.00;
                    }
                }
                else if (App_Category_IsDeduct_Le_Ab_LateByMins && App_Category_IsDeductLateByLeave && LateByMonthMins >= App_Category_DeductLateByLeaveLateFor && App_Category_LateEarlyRecurringType == "Monthly Basis" && App_Category_DeductLateByLeaveDay == "Full Day"
                    && DeductLeaveAsPerCategorySettings("LateByMins", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    // Monthly late full-day deduction, with the excess recorded in
                    // LateByAdjustment as in the half-day case.
                    objAttendanceLogs.LateByAdjustment = Convert.ToInt32(LateByMonthMins - App_Category_DeductLateByLeaveLateFor);
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        Detailed_LogStatus = "Full Day absent Late By for LOP Leave";
                        Log_Status = "Absent";
                        Log_DetailedStatusCode = "AL";
                        Log_StatusCode = "A(LOP)";
                        LogPresent = 0.00;
                        LogAbsent = 1.00;
                    }
                    else
                    {
                        Detailed_LogStatus = "Full Day Leave Dedution for Late By Mins";
                        Log_Status = "L";
                        Log_DetailedStatusCode = "L_MIL";
                        Log_StatusCode = "L(" + LeaveStatus + ")";
                        LogPresent = .00;
                        LogAbsent = 0.00;
                    }
                }
                else if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsMarkHalfDay_EarlyGoing && App_Category_LateEarlyRecurringType == "Monthly Basis" && EarlyByMonthMins >= App_Category_MarkHalfDay_EarlyGoing)
                {
                    // Monthly early half-day mark. The excess goes to EarlyByAdjustment, while
                    // EarlyByMonthMins keeps its total.
                    objAttendanceLogs.EarlyByAdjustment = Convert.ToInt32(EarlyByMonthMins - App_Category_MarkHalfDay_EarlyGoing);
                    Detailed_LogStatus = "Mark Half Day Early By";
                    Log_Status = "1/2Present";
                    Log_DetailedStatusCode = "½PE";
                    Log_StatusCode = "½P";
                    LogPresent = 0.50;
                    LogAbsent = .50;
                    if (App_Category_IsDailyEarlyByMinsInPenalty) { LogPenalty = 0.50; }
                }
                else if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsDeductEarlyByLeave && App_Category_LateEarlyRecurringType == "Monthly Basis" && EarlyByMonthMins >= App_Category_DeductEarlyByLeaveEarlyFor && App_Category_DeductEarlyByLeaveDay == "Half Day"
                    && DeductLeaveAsPerCategorySettings("EarlyByMins", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    // Monthly early half-day deduction. EarlyByAdjustment receives the excess over
                    // the deduction threshold.
                    objAttendanceLogs.EarlyByAdjustment = Convert.ToInt32(EarlyByMonthMins - App_Category_DeductEarlyByLeaveEarlyFor);
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        Detailed_LogStatus = "Mark Half Day Early By for LOP Leave";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "½PE";
                        Log_StatusCode = "½P(LOP)";
                        LogPresent = .50;
                        LogAbsent = .50;
                    }
                    else
                    {
                        Detailed_LogStatus = "Half Day Leave Dedution for Early By Mins";
                        Log_Status = "1/2Present";
                        Log_DetailedStatusCode = "E_MIL";
                        Log_StatusCode = "½P(½L(" + LeaveStatus + ")";
                        LogPresent = .50;
                        LogAbsent = 0.00;
                    }
                }
                else if (App_Category_IsDeduct_Le_Ab_EarlByMins && App_Category_IsDeductEarlyByLeave && App_Category_LateEarlyRecurringType == "Monthly Basis" && EarlyByMonthMins >= App_Category_DeductEarlyByLeaveEarlyFor && App_Category_DeductEarlyByLeaveDay == "Full Day"
                    && DeductLeaveAsPerCategorySettings("EarlyByMins", ref objAttendanceLogs, objAttendanceLogs.EmployeeId.ToString(), ref LeaveStatus))
                {
                    // Monthly early full-day deduction, recording the excess in EarlyByAdjustment
                    // the same way.
                    objAttendanceLogs.EarlyByAdjustment = Convert.ToInt32(EarlyByMonthMins - App_Category_DeductEarlyByLeaveEarlyFor);
                    if (App_Global_IsMarkedAsLOP == true)
                    {
                        Detailed_LogStatus = "Mark Absent Early By for LOP Leave";
                        Log_Status = "Absent";
                        Log_DetailedStatusCode = "AE";
                        Log_StatusCode = "A(LOP)";
                        LogPresent = .00;
                        LogAbsent = 1.00;
                    }
                    else
                    {
                        Detailed_LogStatus = "Full Day Leave Dedution for Early By Mins";
                        Log_Status = "L";
                        Log_DetailedStatusCode = "E_MIL";
                        Log_StatusCode = "L";
                        LogPresent = .00;
                        LogAbsent = 0.00;
                    }
                }
                else
                {
                    // No rule matched, so the day is present. If a leave description exists and
                    // there is a second leave, the day is shown as leave only: parentheses are
                    // stripped from the description ("(½A½B)" becomes "½A½B") and both fractions
                    // are 0. A single leave keeps P plus the description.
                    Detailed_LogStatus = "Present";
                    Log_Status = "Present";
                    Log_DetailedStatusCode = "P";
                    Log_StatusCode = "P";
                    LogPresent = 1;
                    if (LeaveDesc.Trim() != "" && objAttendanceLogs.LeaveTypeId2 > 0)
                    {
                        Detailed_LogStatus = "On leave";
                        Log_Status = "On leave";
                        Log_DetailedStatusCode = LeaveDesc.Replace("(", "").Replace(")", "");
                        Log_StatusCode = LeaveDesc.Replace("(", "").Replace(")", "");
                        LogPresent = 0.00;
                        LogAbsent = 0.00;
                    }
                    else if (LeaveDesc.Trim() != "")
                    {
                        Detailed_LogStatus = "Present On leave" + LeaveDesc;
                        Log_Status = "Present On leave" + LeaveDesc;
                        Log_DetailedStatusCode = "P" + LeaveDesc;
                        Log_StatusCode = "P" + LeaveDesc;
                        LogPresent = 1;
                    }
                }
            }

            // After the chain, an ordinary day whose code is exactly A, under the suffix rule,
            // also marks the off days just before it. Starting from the previous day, it walks
            // back at most eight days. Each WO day becomes WOA and each HO day becomes HOA in the
            // stored logs, and the walk stops at the first other status. Example: absent Monday,
            // WO Saturday and Sunday, P Friday rewrites both weekend days.
            if (App_Category_IsSuffixMarkWOAndHAbsent && Log_StatusCode == "A")
            {
                DateTime dtday = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Date;
                DateTime dtsuffix = dtday.AddDays(-1);
                DateTime dtWeekBefore = dtsuffix.AddDays(-7);
                while (dtWeekBefore <= dtsuffix)
                {
                    // GetEmployeeStatusDateWise, the variant without leave, is compared as a whole
                    // string with WO and HO.
                    string DayStatus = GetEmployeeStatusDateWise(objAttendanceLogs.EmployeeId, dtsuffix.ToString("yyyy-MM-dd"));
                    if (DayStatus == "WO")
                    {
                        // The stored row gets the same texts and codes as the Suffix Weekly Off
                        // Absent branch, with a final argument of "1".
                        UpdateAttendanceLogs(dtsuffix.ToString("yyyy-MM-dd"), objAttendanceLogs.EmployeeId.ToString(), "Suffix Weekly Off Absent", "Absent", "WOA", "WOA", "1");
                    }
                    else if (DayStatus == "HO")
                    {
                        UpdateAttendanceLogs(dtsuffix.ToString("yyyy-MM-dd"), objAttendanceLogs.EmployeeId.ToString(), "Suffix Holiday Absent", "Absent", "HOA", "HOA", "1");
                    }
                    else break;
                    // Moves one day back; the loop condition ends the walk after the eighth day.
                    dtsuffix = dtsuffix.AddDays(-1);
                }

            }
            // Absent here is still the value the record arrived with, because LogAbsent is copied
            // onto the record only further down. In the nested call after leave rejection, it is
            // the value the outer call computed.
            if (objAttendanceLogs.Absent == 1)
            {
                objAttendanceLogs.LateAppearBy = 0;
                objAttendanceLogs.EarlyDepartureBy = 0;
            }
            // A second weekly-off clear of late and early minutes, controlled by a different
            // setting from the one applied before the chain.
            if (App_Category_IsMarkLateEarlyOnWo == false && objAttendanceLogs.WeeklyOff == 1)
            {
                objAttendanceLogs.LateAppearBy = 0;
                objAttendanceLogs.EarlyDepartureBy = 0;
            }
            if (App_Category_IsMarkWOAHOAforLDur == false)
            {
                // When WOA/HOA for less duration is off, an off day graded absent by the
                // less-duration branches is shown as plain WO or HO. Work, overtime and late/early
                // values are cleared here. Present and Absent are overwritten later from the
                // branch fractions, which those branches left at 0.
                if (Log_Status.ToUpper() == "ABSENT ON WEEKLYOFF" || Log_Status.ToUpper() == "ABSENT ON HOLIDAY")
                {
                    objAttendanceLogs.LateAppearBy = 0;
                    objAttendanceLogs.EarlyDepartureBy = 0;
                    objAttendanceLogs.Absent = 0;
                    objAttendanceLogs.Present = 0;
                    objAttendanceLogs.WorkingHours = 0;
                    objAttendanceLogs.OverTime = 0;
                    #region check Weekly off & holiday & set status

                    // A day flagged as both weekly off and holiday is shown as weekly off.
                    if (objAttendanceLogs.WeeklyOff == 1)
                    {
                        Detailed_LogStatus = "On WeeklyOff";
                        Log_DetailedStatusCode = "WO";
                        Log_Status = "On WeeklyOff";
                        Log_StatusCode = "WO";
                    }
                    else if (objAttendanceLogs.Holiday == 1)
                    {
                        Detailed_LogStatus = "On Holiday";
                        Log_Status = "On Holiday";
                        Log_DetailedStatusCode = "HO";
                        Log_StatusCode = "HO";
                    }
                    #endregion
                }
            }
            // Punch times are cut to HH:mm. A null time becomes 00:00, the value the missed-punch
            // checks look for. A value that does not parse, such as an empty string, throws and is
            // swallowed. That leaves PunchInTime unchanged and, when the first conversion fails,
            // PunchOutTime unformatted as well.
            if (App_Category_IsUseHHmmss == false)
            {
                try
                {
                    objAttendanceLogs.PunchInTime = (Convert.ToDateTime(objAttendanceLogs.PunchInTime)).ToString("HH:mm");
                    objAttendanceLogs.PunchOutTime = (Convert.ToDateTime(objAttendanceLogs.PunchOutTime)).ToString("HH:mm");
                }
                catch (Exception)
                { }
            }

            // The chosen branch's values are copied onto the record. Everything after this changes
            // the record directly, and the suffixes below are rebuilt from Log_Status and
            // Log_StatusCode.
            objAttendanceLogs.Status = Log_Status;
            objAttendanceLogs.DetailedStatus = Detailed_LogStatus;
            objAttendanceLogs.StatusCode = Log_StatusCode;
            objAttendanceLogs.DetailedStatusCode = Log_DetailedStatusCode;
            objAttendanceLogs.Present = LogPresent;
            objAttendanceLogs.Absent = LogAbsent;
            objAttendanceLogs.Penalty = LogPenalty;
            // Missed-punch flags are reset so that each run decides them afresh.
            objAttendanceLogs.MissedOutPunch = 0;
            objAttendanceLogs.MissedInPunch = 0;
            // When first and last punch are used, "00:00" marks a missing punch. An in without an
            // out is MissedOut and clears early departure; an out without an in is MissedIn and
            // clears lateness. Both "00:00" or both set flags nothing here.
            if (objAttendanceLogs.PunchInTime != "00:00" && App_Category_IsConsiderFirstAndLastPunch && objAttendanceLogs.PunchOutTime == "00:00")
            {
                objAttendanceLogs.MissedOutPunch = 1;
                objAttendanceLogs.MissedInPunch = 0;
                objAttendanceLogs.EarlyDepartureBy = 0;
            }
            else if (objAttendanceLogs.PunchInTime == "00:00" && App_Category_IsConsiderFirstAndLastPunch && objAttendanceLogs.PunchOutTime != "00:00")
            {
                objAttendanceLogs.MissedOutPunch = 0;
                objAttendanceLogs.MissedInPunch = 1;
                objAttendanceLogs.LateAppearBy = 0;
            }
            else if (App_Category_IsLateEarlyInStatus == true)
            {
                if (objAttendanceLogs.Present > 0 && objAttendanceLogs.LateAppearBy > 0)
                {
                    // A half-present day gets no Late suffix unless
                    // App_Category_IsCalLateEarlyForHalfPresent is on.
                    if (objAttendanceLogs.Present == 0.5 && !App_Category_IsCalLateEarlyForHalfPresent)
                    {
                        objAttendanceLogs.Status = Log_Status;
                        objAttendanceLogs.StatusCode = Log_StatusCode;
                    }
                    else
                    {
                        objAttendanceLogs.Status = Log_Status + "(Late)";
                        objAttendanceLogs.StatusCode = Log_StatusCode + "(Late)";
                    }

                }
                if (objAttendanceLogs.Present > 0 && objAttendanceLogs.EarlyDepartureBy > 0)
                {
                    objAttendanceLogs.Status = Log_Status + "(Early)";
                    objAttendanceLogs.StatusCode = Log_StatusCode + "(Early)";
                }
            }

            try
            {
                // Checks the comma-separated punch list. Non-blank entries alternate and must
                // contain "(in)" at even positions and "(out)" at odd ones. The first mismatch
                // sets MissedInPunch or MissedOutPunch and stops the scan. Example:
                // "08:00(in),09:00(in)," fails at the second entry and sets MissedOutPunch.
                if (App_Category_IsCheckMissPunchForAll)
                {
                    string mrecords = objAttendanceLogs.ReportPunchRecords;
                    // c counts only non-blank entries, so blank pieces, such as the one after a
                    // trailing comma, do not shift the in/out parity.
                    int c = 0;
                    if (!string.IsNullOrWhiteSpace(mrecords))
                    {
                        foreach (var nn in mrecords.Split(','))
                        {
                            if (!string.IsNullOrWhiteSpace(nn))
                            {
                                if (c % 2 == 0)
                                {
                                    if (nn.Contains("(in)")) { }
                                    else
                                    {
                                        objAttendanceLogs.MissedInPunch = 1;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (nn.Contains("(out)")) { }
                                    else
                                    {
                                        objAttendanceLogs.MissedOutPunch = 1;
                                        break;
                                    }
                                }
                                c++;
                            }
                        }
                        // Drops the text after the last comma. If no flag is set yet and an odd
                        // count of pieces remains, an in is left unmatched. Example: "08:00(in),"
                        // becomes "08:00(in)", one piece, so MissedOutPunch is set. A list with no
                        // comma makes Remove throw; the catch below swallows it and keeps any
                        // flags already set.
                        mrecords = mrecords.Remove(mrecords.LastIndexOf(','));
                        if (objAttendanceLogs.MissedInPunch == 0 && objAttendanceLogs.MissedOutPunch == 0 && mrecords.Split(',').Length % 2 != 0) { objAttendanceLogs.MissedOutPunch = 1; }
                    }
                }
            }
            catch (Exception)
            { }
            // Missed-punch suffixes go only on days with some presence. MissedIn is checked before
            // Missedout, and either one replaces a Late or Early suffix because it is rebuilt from
            // Log_Status.
            if (App_Category_SetMissedPunchStatus)
            {
                if (objAttendanceLogs.MissedInPunch == 1 && objAttendanceLogs.Present > 0)
                {

                    objAttendanceLogs.Status = Log_Status + "(MissedIn)";
                    objAttendanceLogs.StatusCode = Log_StatusCode + "(MissedIn)";
                }
                else if (objAttendanceLogs.MissedOutPunch == 1 && objAttendanceLogs.Present > 0)
                {

                    objAttendanceLogs.Status = Log_Status + "(Missedout)";
                    objAttendanceLogs.StatusCode = Log_StatusCode + "(Missedout)";
                }
            }

            // When missed punches are not counted in present/absent, a flagged day becomes
            // MissedPunch with both fractions 0. DetailedStatus and DetailedStatusCode keep the
            // branch values.
            if (!App_Category_IsConMissPunchInPrAb)
            {
                if (App_Category_SetMissedPunchStatus)
                {
                    if (objAttendanceLogs.MissedInPunch == 1)
                    {
                        objAttendanceLogs.Status = "MissedPunch";
                        objAttendanceLogs.StatusCode = "MissedPunch";
                        objAttendanceLogs.Present = 0;
                        objAttendanceLogs.Absent = 0;
                    }
                    else if (objAttendanceLogs.MissedOutPunch == 1)
                    {
                        objAttendanceLogs.Status = "MissedPunch";
                        objAttendanceLogs.StatusCode = "MissedPunch";
                        objAttendanceLogs.Present = 0;
                        objAttendanceLogs.Absent = 0;
                    }
                }
            }
            // A punch list containing ")ME," adds an (ME) suffix. It is again rebuilt from
            // Log_Status, so it replaces any earlier suffix.
            if (App_Category_SetMEStatus && objAttendanceLogs.ReportPunchRecords.Contains(")ME,") && objAttendanceLogs.Present > 0)
            {

                objAttendanceLogs.Status = Log_Status + "(ME)";
                objAttendanceLogs.StatusCode = Log_StatusCode + "(ME)";
            }
            // Turns a full absence into a full present. It tests the final Absent value, so a 0.5
            // absence is left as it is.
            if (App_Category_IsMarkFullAInFullP && objAttendanceLogs.Absent == 1.00)
            {
                objAttendanceLogs.DetailedStatus = "Present";
                objAttendanceLogs.Status = "Present";
                objAttendanceLogs.DetailedStatusCode = "P";
                objAttendanceLogs.StatusCode = "P";
                objAttendanceLogs.Present = 1.00;
                objAttendanceLogs.Absent = .00;
            }

            // Automatic leave rejection applies on a fully present day, or on a holiday or weekly
            // off, when the leave fraction is above 0. The approved leave of this type covering
            // the date is removed for this day only, its balance is restored, and the day is
            // recomputed.
            if (App_MasterSettings_IsAutoRejectLeave == true)
            {
                if (objAttendanceLogs.Present == 1.00 || objAttendanceLogs.Holiday == 1 || objAttendanceLogs.WeeklyOff == 1)
                {
                    if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) > 0)
                    {
                        // Single quotes in the date are doubled before it is embedded in the SQL
                        // text, and a null date becomes an empty string.
                        string SafeProcessAttDate = (objAttendanceLogs.ProcessAttDate ?? "").Replace("'", "''");
                        // Loads the approved entry of this leave type whose LeaveDate-to-ToDate
                        // range contains the processed date. Only the first row is used below.
                        string Qrys = "select * from employeeleaveentries where employeeid=" + objAttendanceLogs.EmployeeId + " and '" + SafeProcessAttDate + "' between leavedate and todate and isapproved=1 and LeaveTypeId=" + objAttendanceLogs.LeaveTypeId;
                        DataTable dt = new DataTable();
                        eTime_FillDataTable(Qrys, "", dt, "");
                        // An empty result makes Rows[0] throw. Nothing in this method catches it,
                        // so it reaches the caller before any delete runs.
                        DateTime LeaveDate = Convert.ToDateTime(dt.Rows[0]["LeaveDate"]);
                        int LeaveTypeId = Convert.ToInt32(dt.Rows[0]["LeaveTypeId"]);
                        double Leavestatus = Convert.ToDouble(dt.Rows[0]["LeaveStatus"]);
                        // Nullable columns get defaults: 0 for the duration, empty text for
                        // remarks and names, the code's sentinel date for dates, and "All" for
                        // ApplicableSession. The text values used in the inserts have their quotes
                        // doubled.
                        int LeaveDuration = dt.Rows[0]["LeaveDuration"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["LeaveDuration"]);
                        int EmployeeId = Convert.ToInt32(dt.Rows[0]["EmployeeId"]);
                        int IsApproved = Convert.ToInt32(dt.Rows[0]["IsApproved"]);
                        String ApprovedBy = Convert.ToString(dt.Rows[0]["ApprovedBy"]).Replace("'", "''");
                        String Remarks = dt.Rows[0]["Remarks"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["Remarks"]).Replace("'", "''");
                        String LastModifiedBy = dt.Rows[0]["LastModifiedBy"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["LastModifiedBy"]).Replace("'", "''");
                        DateTime ToDate = Convert.ToDateTime(dt.Rows[0]["ToDate"]);
                        DateTime LastModifiedDate = dt.Rows[0]["LastModifiedDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dt.Rows[0]["LastModifiedDate"]);
                        String ApplicableSession = dt.Rows[0]["ApplicableSession"] == DBNull.Value ? "All" : Convert.ToString(dt.Rows[0]["ApplicableSession"]).Replace("'", "''");
                        String LeaveApplicationStatus = dt.Rows[0]["LeaveApplicationStatus"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["LeaveApplicationStatus"]).Replace("'", "''");
                        DateTime AppliedDate = dt.Rows[0]["AppliedDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dt.Rows[0]["AppliedDate"]);
                        DateTime ApprovedDeclinedDate = dt.Rows[0]["ApprovedDeclinedDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dt.Rows[0]["ApprovedDeclinedDate"]);
                        String ManagerRemarks = dt.Rows[0]["ManagerRemarks"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["ManagerRemarks"]);
                        String LeaveAppliedBy = dt.Rows[0]["LeaveAppliedBy"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["LeaveAppliedBy"]).Replace("'", "''");

                        // Deletes the whole stored range, then rebuilds it without this day.
                        // Example: a leave from two days before to two days after becomes one
                        // entry ending the day before and one starting the day after.
                        Qrys = "Delete from employeeleaveentries where employeeid=" + objAttendanceLogs.EmployeeId + " and '" + SafeProcessAttDate + "' between leavedate and todate and isapproved=1 and LeaveTypeId=" + objAttendanceLogs.LeaveTypeId;
                        eTime_ExecuteNonQuery(Qrys, "");

                        // The part before the day is reinserted only when the range started
                        // earlier. It keeps the original LeaveDate and ends the day before.
                        if (LeaveDate.Date < Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Date)
                        {
                            DateTime ones_day_just_before = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).AddDays(-1);
                            {
                                Qrys = "Insert into employeeleaveentries(LeaveTypeId,LeaveStatus,LeaveDuration,EmployeeId,LeaveDate,IsApproved,ApprovedBy,Remarks,LastModifiedBy,ToDate,LastModifiedDate,ApplicableSession,LeaveApplicationStatus,AppliedDate,ApprovedDeclinedDate,LeaveAppliedBy) select " +
                                "'" + LeaveTypeId.ToString() + "','" + Leavestatus.ToString() + "','" + LeaveDuration.ToString() + "','" + EmployeeId.ToString() + "','" + LeaveDate.ToString("yyyy-MM-dd") + "','" + IsApproved.ToString() + "','" + ApprovedBy + "','" + Remarks + "','" + LastModifiedBy + "','" + Convert.ToDateTime(ones_day_just_before).ToString("yyyy-MM-dd") + "'," +
                                "'" + LastModifiedDate.ToString("yyyy-MM-dd") + "','" + ApplicableSession + "','" + LeaveApplicationStatus + "','" + AppliedDate.ToString("yyyy-MM-dd") + "','" + ApprovedDeclinedDate.ToString("yyyy-MM-dd") + "','" + LeaveAppliedBy + "'";
                                eTime_ExecuteNonQuery(Qrys, "");
                            }
                        }
                        DateTime ProcessAttDate = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate);
                        // A one-day entry for the processed date is inserted with the original
                        // values. Its IsApproved is copied from the selected row, which the query
                        // limited to isapproved=1.
                        Qrys = "Insert into employeeleaveentries(LeaveTypeId,LeaveStatus,LeaveDuration,EmployeeId,LeaveDate,IsApproved,ApprovedBy,Remarks,LastModifiedBy,ToDate,LastModifiedDate,ApplicableSession,LeaveApplicationStatus,AppliedDate,ApprovedDeclinedDate,LeaveAppliedBy) select " +
                               "'" + LeaveTypeId.ToString() + "','" + Leavestatus.ToString() + "','" + LeaveDuration.ToString() + "','" + EmployeeId.ToString() + "','" + ProcessAttDate.ToString("yyyy-MM-dd") + "','" + IsApproved.ToString() + "','" + ApprovedBy + "','" + Remarks + "','" + LastModifiedBy + "','" + ProcessAttDate.ToString("yyyy-MM-dd") + "'," +
                               "'" + LastModifiedDate.ToString("yyyy-MM-dd") + "','" + ApplicableSession + "','" + LeaveApplicationStatus + "','" + AppliedDate.ToString("yyyy-MM-dd") + "','" + ApprovedDeclinedDate.ToString("yyyy-MM-dd") + "','" + LeaveAppliedBy + "'";
                        eTime_ExecuteNonQuery(Qrys, "");

                        // The part after the day is reinserted only when the range ends later. It
                        // starts the day after and keeps the original ToDate.
                        if (ToDate.Date > ProcessAttDate.Date)
                        {

                            DateTime ones_day_just_after = ProcessAttDate.AddDays(1);
                            {
                                Qrys = "Insert into employeeleaveentries(LeaveTypeId,LeaveStatus,LeaveDuration,EmployeeId,LeaveDate,IsApproved,ApprovedBy,Remarks,LastModifiedBy,ToDate,LastModifiedDate,ApplicableSession,LeaveApplicationStatus,AppliedDate,ApprovedDeclinedDate,LeaveAppliedBy) select " +
                                "'" + LeaveTypeId.ToString() + "','" + Leavestatus.ToString() + "','" + LeaveDuration.ToString() + "','" + EmployeeId.ToString() + "','" + Convert.ToDateTime(ones_day_just_after).ToString("yyyy-MM-dd") + "','" + IsApproved.ToString() + "','" + ApprovedBy + "','" + Remarks + "','" + LastModifiedBy + "','" + ToDate.ToString("yyyy-MM-dd") + "'," +
                                          "'" + LastModifiedDate.ToString("yyyy-MM-dd") + "','" + ApplicableSession + "','" + LeaveApplicationStatus + "','" + AppliedDate.ToString("yyyy-MM-dd") + "','" + ApprovedDeclinedDate.ToString("yyyy-MM-dd") + "','" + LeaveAppliedBy + "'";
                                eTime_ExecuteNonQuery(Qrys, "");
                            }
                        }

                        // Removes approved entries of this type that start on the processed date,
                        // which includes the one-day entry just inserted. The after part starts a
                        // day later and is kept, so only this day leaves the range.
                        Qrys = "Delete from employeeleaveentries where employeeid=" + objAttendanceLogs.EmployeeId + " and leavedate='" + SafeProcessAttDate + "' and isapproved=1 and LeaveTypeId=" + objAttendanceLogs.LeaveTypeId;
                        eTime_ExecuteNonQuery(Qrys, "");

                        // Adds the row's LeaveStatus back to the balance of this leave type for
                        // the year of the range start. Example: a LeaveStatus of 1 adds 1.
                        Qrys = "update employeesleavesbalance set leavebalance=leavebalance+" + Leavestatus.ToString() + " where leavetypeid=" + objAttendanceLogs.LeaveTypeId + " and leaveyear=" + LeaveDate.Year + " and employeeid=" + objAttendanceLogs.EmployeeId;
                        eTime_ExecuteNonQuery(Qrys, "");

                        // For leave type id 2, the comp-off requests taken on this date are reset
                        // to not taken and not applied.
                        if (objAttendanceLogs.LeaveTypeId == 2)
                        {
                            Qrys = "Update employeecompoffrequest set IsLeaveTaken=0,IsApplied=0,LeaveTakenOn='1900-01-01' where employeeid=" + objAttendanceLogs.EmployeeId + " and LeaveTakenOn='" + SafeProcessAttDate + "'";
                            eTime_ExecuteNonQuery(Qrys, "");
                        }
                        // Logs the removal, then clears the leave fields on the record. This has
                        // to come after the queries above, which read LeaveTypeId from the record.
                        objLoggingManagement.InserLog("EmployeeLeaveEntries deleted for Auto Reject Leave" + EmployeeId.ToString() + " From Date -" + LeaveDate.ToString() + " to ToDate-" + ToDate.ToString() + " LeaveTypeId - " + LeaveTypeId.ToString(), EmployeeId.ToString(), "0");
                        objAttendanceLogs.IsOnLeave = 0;
                        objAttendanceLogs.LeaveTypeId = 0;
                        objAttendanceLogs.LeaveDuration = 0;
                        objAttendanceLogs.LeaveStatus = "0";
                        objAttendanceLogs.LeaveTypeId2 = 0;
                        objAttendanceLogs.LeaveStatus2 = "0";
                        // Recomputes the day without the leave. LeaveStatus is now "0", so the
                        // rejection test fails in the nested call and the recursion stops after
                        // one level. The nested call repeats every earlier step, including adding
                        // today's minutes to the monthly late and early totals.
                        SetStatusAccordingEmployeeWorkDuration(objAttendanceLogs);

                    }
                }
            }

        }
    }
}
