/*
 * Turns one attendance-rule breach for one employee on one day into either an automatic leave
 * entry or a flag on this partial class, and separately converts a late arrival into a daily
 * deduction fraction. DeductLeaveAsPerCategorySettings picks a branch from the reason string and
 * derives a day fraction from the App_Category_* settings. It fills one EmployeeLeaveEntry and
 * walks up to three configured leave types in order, checking each type's balance through
 * EmployeeLeaveEntryDAL before asking it to record the leave. On success it writes the leave
 * status, type id and leave-type code back through its ref parameters; when a configured type
 * equals 100 it stops there and sets one of the App_Global_IsMarkedAsLOP flags instead.
 * GetDailyLOPSettings_LateBy reads the first row of Employee_DailyLOPSettings and maps
 * LateAppearBy onto one of four banded percentages.
 */
using ralroNor.ClassObj;
using System;
using System.Data;
using System.Web;
using eTimeMate;
using Newtonsoft.Json;
using MySql.Data.MySqlClient;
using System.Web.UI.WebControls;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
        /// <summary>
        /// Returns true when the day was handled, either by recording a leave or by raising a flag.
        /// It returns false when no branch matched, when no configured type had enough balance, or
        /// when the recording call did not report success. objAttendanceLogs and DeductedLeaveType
        /// change only on the recorded-leave path. An unrecognised DeductionDueTo leaves every
        /// argument and flag untouched.
        /// </summary>
        public bool DeductLeaveAsPerCategorySettings(string DeductionDueTo, ref ClassObj.ProcessAttLogs objAttendanceLogs, string EmployeeId, ref string DeductedLeaveType)
        {
            // Both data-access objects are created on each call and used only inside this method:
            // one for balances and recording, one for turning a type id into its code.
            EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            LeaveTypeDAL objLeaveypeDAL = new LeaveTypeDAL();

            // One entry is built up front and shared by every branch. Each branch then fills in
            // remarks, reason, session and status, and sets the leave type id just before its
            // recording call. Because the same object is reused across the three tier attempts,
            // only LeaveTypeId differs between them.
            ClassObj.EmployeeLeaveEntry ObjEmployeeLeaveEntry = new ClassObj.EmployeeLeaveEntry();
            // LeaveDate and ToDate are both the processed day, so each recorded entry spans
            // exactly that one day.
            ObjEmployeeLeaveEntry.LeaveDate = objAttendanceLogs.ProcessAttDate;
            ObjEmployeeLeaveEntry.ToDate = objAttendanceLogs.ProcessAttDate;

            // Entries are stored as already approved, with an empty approver and modifier.
            ObjEmployeeLeaveEntry.IsApproved = 1;
            ObjEmployeeLeaveEntry.ApprovedBy = "";
            ObjEmployeeLeaveEntry.LastModifiedBy = "";
            // Local time at minute precision; the format drops seconds.
            ObjEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            // LeaveDuration stays 0 here. The amount actually deducted travels in LeaveStatus as
            // the text form of the day fraction, which each branch sets.
            ObjEmployeeLeaveEntry.LeaveDuration = 0;
            // The recording call works on lists of employees. This method always sends one-element
            // lists, with the same EmployeeId placed in both the id list and the code list.
            ObjEmployeeLeaveEntry.EmployeeIds = new System.Collections.ArrayList();
            ObjEmployeeLeaveEntry.EmployeeCodes = new System.Collections.ArrayList();
            ObjEmployeeLeaveEntry.IsAutoDeduct = 1;
            ObjEmployeeLeaveEntry.IsCameFromAttendanceCalculation = true;
            ObjEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId);
            ObjEmployeeLeaveEntry.EmployeeCodes.Add(EmployeeId);


            // Branches match DeductionDueTo by exact, case-sensitive string comparison. Any other
            // value, including null, skips every branch and reaches the final return false.
            if (DeductionDueTo == "ContinuousLate")
            {
                // Only the exact setting text "Half Day" gives 0.5. Any other value, including
                // null or empty, gives a full day of 1.
                Double DeductLeaveDay = App_Category_DeductContiLateLeaveDay == "Half Day" ? 0.5 : 1;
                ObjEmployeeLeaveEntry.Remarks = "Auto Deduct Leave due to Continuous Late";
                ObjEmployeeLeaveEntry.Reason = "Auto Deduct Leave due to Continuous Late";
                // The session follows the fraction: 0.5 maps to "Session1" and 1 maps to "All".
                // Example: a setting of "Half Day" gives DeductLeaveDay 0.5, session "Session1"
                // and LeaveStatus as the text form of 0.5.
                ObjEmployeeLeaveEntry.ApplicableSession = DeductLeaveDay == 0.5 ? "Session1" : "All";
                // The same status text is copied onto the attendance log only if the entry is
                // recorded.
                ObjEmployeeLeaveEntry.LeaveStatus = DeductLeaveDay.ToString();

                // A configured leave type of 100 acts as a marker, not a real type: no balance
                // lookup or leave entry happens, App_Global_IsMarkedAsLOP is raised, and the
                // method reports success. Nothing in this method ever clears that flag, so it
                // stays set after the call.
                if (App_Category_DeductContiLateLeaveType1 == 100)
                {
                    App_Global_IsMarkedAsLOP = true;
                    return true;
                }
                else
                {
                    object employeeLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductContiLateLeaveType1.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                    // The balance must cover the fraction: at least 0.5 for a half day, at least
                    // 1.0 for a full day. Example: a balance of 0.5 with a full-day deduction
                    // fails, so the second configured type is tried.
                    if ((Convert.ToDouble(employeeLeaveBalance) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance) >= 1.0 && DeductLeaveDay == 1.0))
                    {
                        // LeaveTypeId is set only after the balance check, so the shared entry
                        // carries the type that passed.
                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductContiLateLeaveType1;
                        // Success is recognised only by this text inside the returned string. If
                        // the text is absent, the second tier is not tried; control leaves the
                        // nested blocks and the method returns false.
                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                        {
                            // The log is updated only after the entry is recorded, so a failed
                            // recording leaves the log's leave fields as they were.
                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                            // IsOnLeave 1 together with LeaveTypeId and LeaveStatus tells later
                            // processing of this log which type and how much of the day was taken.
                            objAttendanceLogs.IsOnLeave = 1;
                            objAttendanceLogs.LeaveTypeId = App_Category_DeductContiLateLeaveType1;
                            // The code goes back to the caller through the ref parameter. On the
                            // flag path it is not assigned, so it keeps whatever the caller passed
                            // in.
                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductContiLateLeaveType1);
                            return true;
                        }
                    }
                    else
                    {
                        // Second tier, reached only when the first type's balance was short. The
                        // same 100 marker applies at every tier, so a marker in tier two raises
                        // the flag even when tier one was a real type.
                        if (App_Category_DeductContiLateLeaveType2 == 100)
                        {
                            App_Global_IsMarkedAsLOP = true;
                            return true;
                        }
                        else
                        {
                            // Same date-based lookup and null-to-0 handling as the first tier, now
                            // for the second configured type.
                            object employeeLeaveBalance2 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductContiLateLeaveType2.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                            // Same half-day and full-day thresholds as the first tier; a short
                            // balance moves on to the third tier.
                            if ((Convert.ToDouble(employeeLeaveBalance2) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance2) >= 1.0 && DeductLeaveDay == 1.0))
                            {
                                ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductContiLateLeaveType2;
                                // A failed recording here also ends the attempt without trying
                                // tier three.
                                if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                {
                                    objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                    objAttendanceLogs.IsOnLeave = 1;
                                    objAttendanceLogs.LeaveTypeId = App_Category_DeductContiLateLeaveType2;
                                    DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductContiLateLeaveType2);
                                    return true;
                                }
                            }
                            else
                            {
                                // Third and last tier. If its balance is also short, nothing is
                                // recorded, no flag is raised and the method ends with false.
                                if (App_Category_DeductContiLateLeaveType3 == 100)
                                {
                                    App_Global_IsMarkedAsLOP = true;
                                    return true;
                                }
                                else
                                {
                                    // Balance for the third configured type, read by processed
                                    // date like tiers one and two.
                                    object employeeLeaveBalance3 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductContiLateLeaveType3.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                                    if ((Convert.ToDouble(employeeLeaveBalance3) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance3) >= 1.0 && DeductLeaveDay == 1.0))
                                    {
                                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductContiLateLeaveType3;
                                        // Last recording attempt for this reason; on failure the
                                        // method falls through to return false.
                                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                        {
                                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                            objAttendanceLogs.IsOnLeave = 1;
                                            objAttendanceLogs.LeaveTypeId = App_Category_DeductContiLateLeaveType3;
                                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductContiLateLeaveType3);
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (DeductionDueTo == "ContinuousEarly")
            {
                // Same "Half Day" rule as the late branch, read from the early-leaving setting.
                Double DeductLeaveDay = App_Category_DeductContiEarlyLeaveDay == "Half Day" ? 0.5 : 1;
                ObjEmployeeLeaveEntry.Remarks = "Auto Deduct Leave due to Continuous Early";
                ObjEmployeeLeaveEntry.Reason = "Auto Deduct Leave due to Continuous Early";
                // Session chosen the same way as in the late branch: "Session1" for 0.5, "All" for
                // 1.
                ObjEmployeeLeaveEntry.ApplicableSession = DeductLeaveDay == 0.5 ? "Session1" : "All";
                ObjEmployeeLeaveEntry.LeaveStatus = DeductLeaveDay.ToString();

                // Raises the shared App_Global_IsMarkedAsLOP flag. The late, late-by, early-by and
                // absent branches raise the same flag, so after the call the flag alone does not
                // show which reason set it.
                if (App_Category_DeductContiEarlyLeaveType1 == 100)
                {
                    App_Global_IsMarkedAsLOP = true;
                    return true;
                }
                else
                {
                    // For this branch's first tier the balance comes from a different DAL method,
                    // which takes the calendar year of the processed date as text instead of the
                    // date itself. The second and third tiers use the date-based lookup.
                    object employeeLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeId(EmployeeId, App_Category_DeductContiEarlyLeaveType1.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Year.ToString());
                    // The thresholds are unchanged: 0.5 for a half day, 1.0 for a full day; a null
                    // balance converts to 0 and fails.
                    if ((Convert.ToDouble(employeeLeaveBalance) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance) >= 1.0 && DeductLeaveDay == 1.0))
                    {
                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductContiEarlyLeaveType1;
                        // Recorded with this branch's Remarks and Reason text; on failure the
                        // method returns false without trying tier two.
                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                        {
                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                            objAttendanceLogs.IsOnLeave = 1;
                            objAttendanceLogs.LeaveTypeId = App_Category_DeductContiEarlyLeaveType1;
                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductContiEarlyLeaveType1);
                            return true;
                        }
                    }
                    else
                    {
                        // Second tier for early leaving; 100 here also raises the shared flag.
                        if (App_Category_DeductContiEarlyLeaveType2 == 100)
                        {
                            App_Global_IsMarkedAsLOP = true;
                            return true;
                        }
                        else
                        {
                            // Date-based balance lookup for the second early-leaving type.
                            object employeeLeaveBalance2 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductContiEarlyLeaveType2.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                            if ((Convert.ToDouble(employeeLeaveBalance2) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance2) >= 1.0 && DeductLeaveDay == 1.0))
                            {
                                ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductContiEarlyLeaveType2;
                                if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                {
                                    objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                    objAttendanceLogs.IsOnLeave = 1;
                                    objAttendanceLogs.LeaveTypeId = App_Category_DeductContiEarlyLeaveType2;
                                    DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductContiEarlyLeaveType2);
                                    return true;
                                }
                            }
                            else
                            {
                                // Third tier for early leaving; a short balance here ends the
                                // method with false.
                                if (App_Category_DeductContiEarlyLeaveType3 == 100)
                                {
                                    App_Global_IsMarkedAsLOP = true;
                                    return true;
                                }
                                else
                                {
                                    // Date-based balance lookup for the third early-leaving type.
                                    object employeeLeaveBalance3 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductContiEarlyLeaveType3.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                                    if ((Convert.ToDouble(employeeLeaveBalance3) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance3) >= 1.0 && DeductLeaveDay == 1.0))
                                    {
                                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductContiEarlyLeaveType3;
                                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                        {
                                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                            objAttendanceLogs.IsOnLeave = 1;
                                            objAttendanceLogs.LeaveTypeId = App_Category_DeductContiEarlyLeaveType3;
                                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductContiEarlyLeaveType3);
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (DeductionDueTo == "SinglePunch")
            {
                // The fraction comes from the single-punch setting with the same "Half Day" rule.
                Double DeductLeaveDay = App_Category_DeductSinglePunchLeaveDay == "Half Day" ? 0.5 : 1;
                ObjEmployeeLeaveEntry.Remarks = "Auto Deduct Leave due to LateBy Mins";
                ObjEmployeeLeaveEntry.Reason = "Auto Deduct Leave due to LateBy Mins";
                ObjEmployeeLeaveEntry.ApplicableSession = DeductLeaveDay == 0.5 ? "Session1" : "All";
                ObjEmployeeLeaveEntry.LeaveStatus = DeductLeaveDay.ToString();

                // The tier ids for this branch come from the
                // App_Category_DeductSinglePunchLeaveType1..3 settings.
                if (App_Category_DeductSinglePunchLeaveType1 == 100)
                {
                    // This branch raises its own flag, App_Global_IsMarkedAsLOPSinglePunch,
                    // separate from the one used by the late and early branches.
                    App_Global_IsMarkedAsLOPSinglePunch = true;
                    return true;
                }
                else
                {
                    // Date-based balance lookup for the first single-punch type; a null result
                    // counts as 0.
                    object employeeLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductSinglePunchLeaveType1.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                    if ((Convert.ToDouble(employeeLeaveBalance) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance) >= 1.0 && DeductLeaveDay == 1.0))
                    {
                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductSinglePunchLeaveType1;
                        // On success the log gets this type's id and status; on failure the method
                        // returns false.
                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                        {
                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                            objAttendanceLogs.IsOnLeave = 1;
                            objAttendanceLogs.LeaveTypeId = App_Category_DeductSinglePunchLeaveType1;
                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductSinglePunchLeaveType1);
                            return true;
                        }
                    }
                    else
                    {
                        // Second single-punch tier; the 100 marker raises the single-punch flag.
                        if (App_Category_DeductSinglePunchLeaveType2 == 100)
                        {
                            App_Global_IsMarkedAsLOPSinglePunch = true;
                            return true;
                        }
                        else
                        {
                            // Date-based balance lookup for the second single-punch type.
                            object employeeLeaveBalance2 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductSinglePunchLeaveType2.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                            if ((Convert.ToDouble(employeeLeaveBalance2) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance2) >= 1.0 && DeductLeaveDay == 1.0))
                            {
                                ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductSinglePunchLeaveType2;
                                if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                {
                                    objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                    objAttendanceLogs.IsOnLeave = 1;
                                    objAttendanceLogs.LeaveTypeId = App_Category_DeductSinglePunchLeaveType2;
                                    DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId((App_Category_DeductSinglePunchLeaveType2));
                                    return true;
                                }
                            }
                            else
                            {
                                // Third single-punch tier; a short balance here ends with false.
                                if (App_Category_DeductSinglePunchLeaveType3 == 100)
                                {
                                    App_Global_IsMarkedAsLOPSinglePunch = true;
                                    return true;
                                }
                                else
                                {
                                    // Date-based balance lookup for the third single-punch type.
                                    object employeeLeaveBalance3 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductSinglePunchLeaveType3.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                                    if ((Convert.ToDouble(employeeLeaveBalance3) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance3) >= 1.0 && DeductLeaveDay == 1.0))
                                    {
                                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductSinglePunchLeaveType3;
                                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                        {
                                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                            objAttendanceLogs.IsOnLeave = 1;
                                            objAttendanceLogs.LeaveTypeId = App_Category_DeductSinglePunchLeaveType3;
                                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId((App_Category_DeductSinglePunchLeaveType3));
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (DeductionDueTo == "LessWorkDuration")
            {
                // Starts at 0 and stays 0 when no threshold below is both enabled and undercut.
                Double DeductLeaveDay = 0;
                // Thresholds are tested from the largest deduction down, and the first enabled one
                // that WorkingHours falls below wins. Example: with the full-day rule enabled at
                // 240 and WorkingHours 200, DeductLeaveDay becomes 1 even though a half-day rule
                // at 300 would also match. With the full-day and 0.75 rules disabled and the
                // half-day rule at 300, the same 200 gives 0.5.
                if (App_Category_IsCalculateAbsentWorkdurationisLessThan && objAttendanceLogs.WorkingHours < App_Category_CalculateAbsentWorkdurationisLessThanMins)
                {
                    DeductLeaveDay = 1;
                }
                else if (App_Category_IsCalThreeFourForLessDuration && objAttendanceLogs.WorkingHours < App_Category_CalThreeFourLessDurationMins)
                {
                    DeductLeaveDay = 0.75;
                }
                else if (App_Category_IsCalculateHalfForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateHalfForLessWorkDurationMins)
                {
                    DeductLeaveDay = 0.5;
                }
                else if (App_Category_IsCalculateQuarterAbsentForLessWorkDuration && objAttendanceLogs.WorkingHours < App_Category_CalculateQuarterAbsentForLessWorkDurationMins)
                {
                    DeductLeaveDay = 0.25;
                }


                // Default wording, replaced just below when no working time was recorded at all.
                ObjEmployeeLeaveEntry.Remarks = "Auto Deduct Leave due to LessWorkDuration";
                ObjEmployeeLeaveEntry.Reason = "Auto Deduct Leave due to LessWorkDuration";

                // WorkingHours of exactly 0 swaps the wording to "No Punches"; the fraction chosen
                // above is unchanged.
                if (objAttendanceLogs.WorkingHours == 0)
                {
                    ObjEmployeeLeaveEntry.Remarks = "Auto Deduct Leave due to No Punches";
                    ObjEmployeeLeaveEntry.Reason = "Auto Deduct Leave due to No Punches";
                }
                // Unlike the other branches, the session is decided by equality with 1, so 0.75,
                // 0.5, 0.25 and 0 all get "Session1".
                ObjEmployeeLeaveEntry.ApplicableSession = DeductLeaveDay == 1 ? "All" : "Session1";
                // LeaveStatus holds the chosen fraction as text, for example the text of 0.75 for
                // the three-quarter rule.
                ObjEmployeeLeaveEntry.LeaveStatus = DeductLeaveDay.ToString();

                // Raises App_Global_IsMarkedAsLOPLessWorkDuration, the flag used only by this
                // branch.
                if (App_Category_DeductLessDurationLeaveType1 == 100)
                {
                    App_Global_IsMarkedAsLOPLessWorkDuration = true;
                    return true;
                }
                else
                {
                    // Date-based balance lookup for the first short-duration type.
                    object employeeLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductLessDurationLeaveType1.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                    // The balance test is the same pair of comparisons used in every branch, keyed
                    // on DeductLeaveDay being exactly 0.5 or exactly 1.0.
                    if ((Convert.ToDouble(employeeLeaveBalance) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance) >= 1.0 && DeductLeaveDay == 1.0))
                    {
                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductLessDurationLeaveType1;
                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                        {
                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                            objAttendanceLogs.IsOnLeave = 1;
                            objAttendanceLogs.LeaveTypeId = App_Category_DeductLessDurationLeaveType1;
                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductLessDurationLeaveType1);
                            return true;
                        }
                    }
                    else
                    {
                        // Second short-duration tier; the marker raises the short-duration flag.
                        if (App_Category_DeductLessDurationLeaveType2 == 100)
                        {
                            App_Global_IsMarkedAsLOPLessWorkDuration = true;
                            return true;
                        }
                        else
                        {
                            // Date-based balance lookup for the second short-duration type.
                            object employeeLeaveBalance2 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductLessDurationLeaveType2.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                            if ((Convert.ToDouble(employeeLeaveBalance2) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance2) >= 1.0 && DeductLeaveDay == 1.0))
                            {
                                ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductLessDurationLeaveType2;
                                if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                {
                                    objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                    objAttendanceLogs.IsOnLeave = 1;
                                    objAttendanceLogs.LeaveTypeId = App_Category_DeductLessDurationLeaveType2;
                                    DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId((App_Category_DeductLessDurationLeaveType2));
                                    return true;
                                }
                            }
                            else
                            {
                                // Third short-duration tier; a short balance ends the method with
                                // false.
                                if (App_Category_DeductLessDurationLeaveType3 == 100)
                                {
                                    App_Global_IsMarkedAsLOPLessWorkDuration = true;
                                    return true;
                                }
                                else
                                {
                                    // Date-based balance lookup for the third short-duration type.
                                    object employeeLeaveBalance3 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductLessDurationLeaveType3.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                                    if ((Convert.ToDouble(employeeLeaveBalance3) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance3) >= 1.0 && DeductLeaveDay == 1.0))
                                    {
                                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductLessDurationLeaveType3;
                                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                        {
                                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                            objAttendanceLogs.IsOnLeave = 1;
                                            objAttendanceLogs.LeaveTypeId = App_Category_DeductLessDurationLeaveType3;
                                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId((App_Category_DeductLessDurationLeaveType3));
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            else if (DeductionDueTo == "LateByMins")
            {
                // The fraction comes from the late-by setting with the same "Half Day" rule.
                Double DeductLeaveDay = App_Category_DeductLateByLeaveDay == "Half Day" ? 0.5 : 1;
                ObjEmployeeLeaveEntry.Remarks = "Auto Deduct Leave due to LateBy Mins";
                ObjEmployeeLeaveEntry.Reason = "Auto Deduct Leave due to LateBy Mins";
                ObjEmployeeLeaveEntry.ApplicableSession = DeductLeaveDay == 0.5 ? "Session1" : "All";
                ObjEmployeeLeaveEntry.LeaveStatus = DeductLeaveDay.ToString();

                // Raises the shared App_Global_IsMarkedAsLOP flag, like the late and early
                // branches.
                if (App_Category_DeductLateByLeaveType1 == 100)
                {
                    App_Global_IsMarkedAsLOP = true;
                    return true;
                }
                else
                {
                    // Date-based balance lookup for the first late-by type; a null result counts
                    // as 0.
                    object employeeLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductLateByLeaveType1.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                    if ((Convert.ToDouble(employeeLeaveBalance) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance) >= 1.0 && DeductLeaveDay == 1.0))
                    {
                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductLateByLeaveType1;
                        // A recording failure here returns false without trying tier two.
                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                        {
                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                            objAttendanceLogs.IsOnLeave = 1;
                            objAttendanceLogs.LeaveTypeId = App_Category_DeductLateByLeaveType1;
                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductLateByLeaveType1);
                            return true;
                        }
                    }
                    else
                    {
                        // Second late-by tier, reached only on a short first balance.
                        if (App_Category_DeductLateByLeaveType2 == 100)
                        {
                            App_Global_IsMarkedAsLOP = true;
                            return true;
                        }
                        else
                        {
                            // Date-based balance lookup for the second late-by type.
                            object employeeLeaveBalance2 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductLateByLeaveType2.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                            if ((Convert.ToDouble(employeeLeaveBalance2) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance2) >= 1.0 && DeductLeaveDay == 1.0))
                            {
                                ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductLateByLeaveType2;
                                if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                {
                                    objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                    objAttendanceLogs.IsOnLeave = 1;
                                    objAttendanceLogs.LeaveTypeId = App_Category_DeductLateByLeaveType2;
                                    DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId((App_Category_DeductLateByLeaveType2));
                                    return true;
                                }
                            }
                            else
                            {
                                // Third late-by tier; a short balance here ends the method with
                                // false.
                                if (App_Category_DeductLateByLeaveType3 == 100)
                                {
                                    App_Global_IsMarkedAsLOP = true;
                                    return true;
                                }
                                else
                                {
                                    // Date-based balance lookup for the third late-by type.
                                    object employeeLeaveBalance3 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductLateByLeaveType3.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                                    if ((Convert.ToDouble(employeeLeaveBalance3) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance3) >= 1.0 && DeductLeaveDay == 1.0))
                                    {
                                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductLateByLeaveType3;
                                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                        {
                                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                            objAttendanceLogs.IsOnLeave = 1;
                                            objAttendanceLogs.LeaveTypeId = App_Category_DeductLateByLeaveType3;
                                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId((App_Category_DeductLateByLeaveType3));
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (DeductionDueTo == "EarlyByMins")
            {
                // The fraction comes from the early-by setting; the parentheses do not change the
                // "Half Day" rule.
                Double DeductLeaveDay = (App_Category_DeductEarlyByLeaveDay == "Half Day" ? 0.5 : 1);
                ObjEmployeeLeaveEntry.Remarks = "Auto Deduct Leave due to EarlyBy Mins";
                ObjEmployeeLeaveEntry.Reason = "Auto Deduct Leave due to EarlyBy Mins";
                ObjEmployeeLeaveEntry.ApplicableSession = DeductLeaveDay == 0.5 ? "Session1" : "All";
                ObjEmployeeLeaveEntry.LeaveStatus = DeductLeaveDay.ToString();



                // Raises the shared App_Global_IsMarkedAsLOP flag.
                if (App_Category_DeductEarlyByLeaveType1 == 100)
                {
                    App_Global_IsMarkedAsLOP = true;
                    return true;
                }
                else
                {
                    // Date-based balance lookup for the first early-by type.
                    object employeeLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductEarlyByLeaveType1.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                    if ((Convert.ToDouble(employeeLeaveBalance) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance) >= 1.0 && DeductLeaveDay == 1.0))
                    {
                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductEarlyByLeaveType1;
                        // The reply is kept in r, and success again depends only on the presence
                        // of the success text.
                        string r = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "");
                        if (r.Contains("Leave Assigned Successfully") && r.Contains("Leave Assigned Successfully"))
                        {
                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                            objAttendanceLogs.IsOnLeave = 1;
                            objAttendanceLogs.LeaveTypeId = App_Category_DeductEarlyByLeaveType1;

                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductEarlyByLeaveType1);
                            return true;
                        }
                    }
                    else
                    {
                        // Second early-by tier; the 100 marker raises the shared flag.
                        if (App_Category_DeductEarlyByLeaveType2 == 100)
                        {
                            App_Global_IsMarkedAsLOP = true;
                            return true;
                        }
                        else
                        {
                            // Date-based balance lookup for the second early-by type.
                            object employeeLeaveBalance2 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductEarlyByLeaveType2.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                            if ((Convert.ToDouble(employeeLeaveBalance2) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance2) >= 1.0 && DeductLeaveDay == 1.0))
                            {
                                ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductEarlyByLeaveType2;
                                if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                {
                                    objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                    objAttendanceLogs.IsOnLeave = 1;
                                    objAttendanceLogs.LeaveTypeId = App_Category_DeductEarlyByLeaveType2;

                                    DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductEarlyByLeaveType2);
                                    return true;
                                }
                            }
                            else
                            {
                                // Third early-by tier; a short balance here ends the method with
                                // false.
                                if (App_Category_DeductEarlyByLeaveType3 == 100)
                                {
                                    App_Global_IsMarkedAsLOP = true;
                                    return true;
                                }
                                else
                                {
                                    // Date-based balance lookup for the third early-by type.
                                    object employeeLeaveBalance3 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_DeductEarlyByLeaveType3.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                                    if ((Convert.ToDouble(employeeLeaveBalance3) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance3) >= 1.0 && DeductLeaveDay == 1.0))
                                    {
                                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_DeductEarlyByLeaveType3;
                                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                        {
                                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                            objAttendanceLogs.IsOnLeave = 1;
                                            objAttendanceLogs.LeaveTypeId = App_Category_DeductEarlyByLeaveType3;

                                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_DeductEarlyByLeaveType3);
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (DeductionDueTo == "Absent")
            {
                // The fraction comes from App_Category_AbsentLeaveDuductionType with the same
                // "Half Day" rule.
                Double DeductLeaveDay = App_Category_AbsentLeaveDuductionType == "Half Day" ? 0.5 : 1;
                ObjEmployeeLeaveEntry.Remarks = "Auto Deduct Leave due to Absent";
                ObjEmployeeLeaveEntry.Reason = "Auto Deduct Leave due to Absent";
                ObjEmployeeLeaveEntry.ApplicableSession = DeductLeaveDay == 0.5 ? "Session1" : "All";
                ObjEmployeeLeaveEntry.LeaveStatus = DeductLeaveDay.ToString();


                // The tier ids for this branch come from the App_Category_AbsentLeaveDuduction1..3
                // settings; 100 raises the shared App_Global_IsMarkedAsLOP flag.
                if (App_Category_AbsentLeaveDuduction1 == 100)
                {
                    App_Global_IsMarkedAsLOP = true;
                    return true;
                }
                else
                {
                    // Date-based balance lookup for the first absence type; null converts to 0 and
                    // fails the check.
                    object employeeLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_AbsentLeaveDuduction1.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                    if ((Convert.ToDouble(employeeLeaveBalance) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance) >= 1.0 && DeductLeaveDay == 1.0))
                    {
                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_AbsentLeaveDuduction1;
                        // The reply is kept in r; the log is changed only when the success text is
                        // present.
                        string r = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "");
                        if (r.Contains("Leave Assigned Successfully") && r.Contains("Leave Assigned Successfully"))
                        {
                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                            objAttendanceLogs.IsOnLeave = 1;
                            objAttendanceLogs.LeaveTypeId = App_Category_AbsentLeaveDuduction1;

                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_AbsentLeaveDuduction1);
                            return true;
                        }
                    }
                    else
                    {
                        // Second absence tier, reached only on a short first balance.
                        if (App_Category_AbsentLeaveDuduction2 == 100)
                        {
                            App_Global_IsMarkedAsLOP = true;
                            return true;
                        }
                        else
                        {
                            // Date-based balance lookup for the second absence type.
                            object employeeLeaveBalance2 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeIdByDate(EmployeeId, App_Category_AbsentLeaveDuduction2.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate), "");
                            if ((Convert.ToDouble(employeeLeaveBalance2) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance2) >= 1.0 && DeductLeaveDay == 1.0))
                            {
                                ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_AbsentLeaveDuduction2;
                                if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                {
                                    objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                    objAttendanceLogs.IsOnLeave = 1;
                                    objAttendanceLogs.LeaveTypeId = App_Category_AbsentLeaveDuduction2;

                                    DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId((App_Category_AbsentLeaveDuduction2));
                                    return true;
                                }
                            }
                            else
                            {
                                // Third absence tier; a short balance here ends the method with
                                // false.
                                if (App_Category_AbsentLeaveDuduction3 == 100)
                                {
                                    App_Global_IsMarkedAsLOP = true;
                                    return true;
                                }
                                else
                                {
                                    // This third tier uses the year-based balance lookup, like the
                                    // first tier of the ContinuousEarly branch, passing the
                                    // processed date's year as text.
                                    object employeeLeaveBalance3 = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeId(EmployeeId, App_Category_AbsentLeaveDuduction3.ToString(), Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Year.ToString());
                                    if ((Convert.ToDouble(employeeLeaveBalance3) >= 0.5 && DeductLeaveDay == 0.5) || (Convert.ToDouble(employeeLeaveBalance3) >= 1.0 && DeductLeaveDay == 1.0))
                                    {
                                        ObjEmployeeLeaveEntry.LeaveTypeId = App_Category_AbsentLeaveDuduction3;
                                        if (objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(ObjEmployeeLeaveEntry, "").Contains("Leave Assigned Successfully"))
                                        {
                                            objAttendanceLogs.LeaveStatus = DeductLeaveDay.ToString();
                                            objAttendanceLogs.IsOnLeave = 1;
                                            objAttendanceLogs.LeaveTypeId = App_Category_AbsentLeaveDuduction3;

                                            DeductedLeaveType = objLeaveypeDAL.GetLeaveTypeCodeByLeaveTypeId(App_Category_AbsentLeaveDuduction3);
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when DeductionDueTo matched no branch, when the last tier's balance was
            // short, or when a recording call did not report success.
            return false;



        }


        /// <summary>
        /// Returns the late-arrival deduction for one day as a fraction of a day, read from the
        /// first row of Employee_DailyLOPSettings. A result of 0 means no deduction.
        /// </summary>
        private double GetDailyLOPSettings_LateBy(ClassObj.ProcessAttLogs objAttendanceLogs)
        {
            // No settings row means no deduction.
            if (Employee_DailyLOPSettings.Rows.Count == 0)
                return 0;

            // Only the first row is used; any further rows are ignored.
            DataRow dr = Employee_DailyLOPSettings.Rows[0];
            double DailyLOPSettings_LateByDeduction = 0;

            // The flag column is read as a number and then converted, so any non-zero value
            // enables the bands. DBNull in it, or in any band column below, throws
            // InvalidCastException. A LateAppearBy of 0 or less skips the bands and returns 0.
            if (Convert.ToBoolean(Convert.ToInt16(dr["IsDailyLateEarlySettings"])) && objAttendanceLogs.LateAppearBy > 0)
            {
                // Each band is an inclusive Min..Max range of LateAppearBy paired with a deduction
                // percentage.
                int DailyLOPSettings_LateByDuration1Min = Convert.ToInt32(dr["LateDuration1Min"]);
                int DailyLOPSettings_LateByDuration1Max = Convert.ToInt32(dr["LateDuration1Max"]);
                double DailyLOPSettings_LateByDuration1DeductionPer = Convert.ToDouble(dr["LateDuration1DeductionPer"]);

                int DailyLOPSettings_LateByDuration2Min = Convert.ToInt32(dr["LateDuration2Min"]);
                int DailyLOPSettings_LateByDuration2Max = Convert.ToInt32(dr["LateDuration2Max"]);
                double DailyLOPSettings_LateByDuration2DeductionPer = Convert.ToDouble(dr["LateDuration2DeductionPer"]);

                int DailyLOPSettings_LateByDuration3Min = Convert.ToInt32(dr["LateDuration3Min"]);
                int DailyLOPSettings_LateByDuration3Max = Convert.ToInt32(dr["LateDuration3Max"]);
                double DailyLOPSettings_LateByDuration3DeductionPer = Convert.ToDouble(dr["LateDuration3DeductionPer"]);

                int DailyLOPSettings_LateByDuration4Min = Convert.ToInt32(dr["LateDuration4Min"]);
                int DailyLOPSettings_LateByDuration4Max = Convert.ToInt32(dr["LateDuration4Max"]);
                double DailyLOPSettings_LateByDuration4DeductionPer = Convert.ToDouble(dr["LateDuration4DeductionPer"]);

                if (objAttendanceLogs.LateAppearBy > 0)
                {
                    // Bands are tried in order 1 to 4, and the first one containing LateAppearBy
                    // wins, so overlapping bands resolve to the lower-numbered one. Example:
                    // LateAppearBy 20 with band 1 at 10..30 and 50 percent gives 50 / 100 = 0.5.
                    if (objAttendanceLogs.LateAppearBy >= DailyLOPSettings_LateByDuration1Min && objAttendanceLogs.LateAppearBy <= DailyLOPSettings_LateByDuration1Max)
                    {
                        // Dividing by 100 turns the stored percentage into a fraction of a day; 25
                        // percent becomes 0.25.
                        DailyLOPSettings_LateByDeduction = DailyLOPSettings_LateByDuration1DeductionPer / 100;
                    }
                    else if (objAttendanceLogs.LateAppearBy >= DailyLOPSettings_LateByDuration2Min && objAttendanceLogs.LateAppearBy <= DailyLOPSettings_LateByDuration2Max)
                    {
                        DailyLOPSettings_LateByDeduction = DailyLOPSettings_LateByDuration2DeductionPer / 100;
                    }
                    else if (objAttendanceLogs.LateAppearBy >= DailyLOPSettings_LateByDuration3Min && objAttendanceLogs.LateAppearBy <= DailyLOPSettings_LateByDuration3Max)
                    {
                        DailyLOPSettings_LateByDeduction = DailyLOPSettings_LateByDuration3DeductionPer / 100;
                    }
                    else if (objAttendanceLogs.LateAppearBy >= DailyLOPSettings_LateByDuration4Min && objAttendanceLogs.LateAppearBy <= DailyLOPSettings_LateByDuration4Max)
                    {
                        // A value outside all four bands keeps the initial 0.
                        DailyLOPSettings_LateByDeduction = DailyLOPSettings_LateByDuration4DeductionPer / 100;
                    }
                }
            }
            // The caller receives a fraction, not a percentage.
            return DailyLOPSettings_LateByDeduction;
        }




    }
}
