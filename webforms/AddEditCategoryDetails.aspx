<%@ Page Language="C#" Inherits="AddEditCategoryDetails" EnableEventValidation="false" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Category Details</title>
<script type="text/javascript">
    // Closes this dialog after a save and reloads the list of the page that opened it.
    function CloseAndRebind() {
        if (window.opener && !window.opener.closed) { window.opener.location.reload(); window.close(); }
        else if (window.parent && window.parent !== window) { window.parent.location.reload(); }
    }
</script>
</head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab Text="Basic Details" PageViewID="RadPageView1" />
            <telerik:RadTab Text="Continuous Late / Early" PageViewID="RadPageView2" />
            <telerik:RadTab Text="Late / Early By Minutes" PageViewID="RadPageView3" />
        </Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="RadPageView1" runat="server">
            <table>
                <tr><td>Category Name</td><td><asp:TextBox ID="txt_CategotyName" runat="server" /></td></tr>
                <tr><td>Short Name</td><td><asp:TextBox ID="txt_ShortName" runat="server" /></td></tr>
                <tr><td>OTFormula</td><td><asp:DropDownList ID="drp_OTFormula" runat="server"><asp:ListItem Value=" OT Not Applicable" Text=" OT Not Applicable" /><asp:ListItem Value="Out Punch - Shift End Time" Text="Out Punch - Shift End Time" /><asp:ListItem Value="Total Duration - Shift Hours" Text="Total Duration - Shift Hours" /><asp:ListItem Value="Early Coming + Late Going" Text="Early Coming + Late Going" /><asp:ListItem Value="TotalDuration-ShiftDuration(Flexi Shift Only)" Text="TotalDuration-ShiftDuration(Flexi Shift Only)" /></asp:DropDownList></td></tr>
                <tr><td>Min OT</td><td><telerik:RadNumericTextBox ID="txt_MinOT" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsMaxOT" runat="server" Text="Is Max OT" /></td></tr>
                <tr><td>Max OT</td><td><telerik:RadNumericTextBox ID="txt_MaxOT" runat="server" /></td></tr>
                <tr><td>Work Duration Formula</td><td><asp:DropDownList ID="drp_WorkDurationFormula" runat="server"><asp:ListItem Value="Out Punch - In Punch" Text="Out Punch - In Punch" /><asp:ListItem Value="Shift Duration" Text="Shift Duration" /></asp:DropDownList></td></tr>
                <tr><td>Total Duration Formula</td><td><asp:DropDownList ID="drp_TotalDurationFormula" runat="server"><asp:ListItem Value="WorkDuration" Text="WorkDuration" /><asp:ListItem Value="WorkDuration+OT" Text="WorkDuration+OT" /></asp:DropDownList></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsConsiderFirstAndLastPunch" runat="server" Text="Is Consider First And Last Punch" /></td></tr>
                <tr><td>Late Going Grace Time</td><td><telerik:RadNumericTextBox ID="mtxt_LateGoingGraceTime" runat="server" /></td></tr>
                <tr><td>For Single Punch</td><td><asp:DropDownList ID="drp_ForSinglePunch" runat="server"><asp:ListItem Value="In punch + 1 mins" Text="In punch + 1 mins" /><asp:ListItem Value="Shift End Time" Text="Shift End Time" /><asp:ListItem Value="Mark Half Day" Text="Mark Half Day" /><asp:ListItem Value="Deduct Leave" Text="Deduct Leave" /><asp:ListItem Value="No Shift +Absent" Text="No Shift +Absent" /><asp:ListItem Value="No System Entry (S.E) +Absent" Text="No System Entry (S.E) +Absent" /><asp:ListItem Value="No System Entry (S.E) +Present" Text="No System Entry (S.E) +Present" /></asp:DropDownList></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_NeglectLastPunch" runat="server" Text="Neglect Last Punch" /></td></tr>
                <tr><td>Grace Time Early Going</td><td><telerik:RadNumericTextBox ID="mtxt_GraceTimeEarlyGoing" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsWeeklyOff1" runat="server" Text="Is Weekly Off1" /></td></tr>
                <tr><td>Weekly Off1</td><td><asp:DropDownList ID="drp_WeeklyOff1" runat="server"><asp:ListItem Value="Sunday" Text="Sunday" /><asp:ListItem Value="Monday" Text="Monday" /><asp:ListItem Value="Tuesday" Text="Tuesday" /><asp:ListItem Value="Wednesday" Text="Wednesday" /><asp:ListItem Value="Thursday" Text="Thursday" /><asp:ListItem Value="Friday" Text="Friday" /><asp:ListItem Value="Saturday" Text="Saturday" /></asp:DropDownList></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsWeeklyOff2" runat="server" Text="Is Weekly Off2" /></td></tr>
                <tr><td>Weekly Off2</td><td><asp:DropDownList ID="drp_WeeklyOff2" runat="server"><asp:ListItem Value="Sunday" Text="Sunday" /><asp:ListItem Value="Monday" Text="Monday" /><asp:ListItem Value="Tuesday" Text="Tuesday" /><asp:ListItem Value="Wednesday" Text="Wednesday" /><asp:ListItem Value="Thursday" Text="Thursday" /><asp:ListItem Value="Friday" Text="Friday" /><asp:ListItem Value="Saturday" Text="Saturday" /></asp:DropDownList></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsWeeklyOff2_1" runat="server" Text="Is Weekly Off2 1" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsWeeklyOff2_2" runat="server" Text="Is Weekly Off2 2" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsWeeklyOff2_3" runat="server" Text="Is Weekly Off2 3" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsWeeklyOff2_4" runat="server" Text="Is Weekly Off2 4" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsWeeklyOff2_5" runat="server" Text="Is Weekly Off2 5" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsConsiderEarlyPunch" runat="server" Text="Is Consider Early Punch" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsConsiderLateGoingPunch" runat="server" Text="Is Consider Late Going Punch" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsDeductBreakHours" runat="server" Text="Is Deduct Break Hours" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsRoundOTtoNearestHour" runat="server" Text="Is Round OTto Nearest Hour" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsRoundDownOTtoNearestHour" runat="server" Text="Is Round Down OTto Nearest Hour" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsConMissPunchInPrAb" runat="server" Text="Is Con Miss Punch In Pr Ab" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsCheckMissPunchForAll" runat="server" Text="Is Check Miss Punch For All" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsSetMissedPunchStatus" runat="server" Text="Is Set Missed Punch Status" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsCheckTillLastOut" runat="server" Text="Is Check Till Last Out" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="Chk_ConsiderWP_HPInOT" runat="server" Text="Consider WP HPIn OT" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsDeductBreakDuInOTWOHP" runat="server" Text="Is Deduct Break Du In OTWOHP" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsAutoGrantCompOff" runat="server" Text="Is Auto Grant Comp Off" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsCalculateHalfDay" runat="server" Text="Is Calculate Half Day" /></td></tr>
                <tr><td>Half Day Mins</td><td><telerik:RadNumericTextBox ID="txt_HalfDayMins" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsCalculateAbsent" runat="server" Text="Is Calculate Absent" /></td></tr>
                <tr><td>Absent Day Min</td><td><telerik:RadNumericTextBox ID="txt_AbsentDayMin" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsPartialCalculateHalfDay" runat="server" Text="Is Partial Calculate Half Day" /></td></tr>
                <tr><td>Partial Half Day Min</td><td><telerik:RadNumericTextBox ID="txt_PartialHalfDayMin" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsPartialAbsent" runat="server" Text="Is Partial Absent" /></td></tr>
                <tr><td>Partial Day Absent Min</td><td><telerik:RadNumericTextBox ID="txt_PartialDayAbsentMin" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_MarkWeeklyOff_HolidayAbsent" runat="server" Text="Mark Weekly Off Holiday Absent" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsMarkWeeklyOff_HolidayAbsentSuffix" runat="server" Text="Is Mark Weekly Off Holiday Absent Suffix" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsConIntrPunchInBreak" runat="server" Text="Is Con Intr Punch In Break" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsCalLateEarlyForAbsent" runat="server" Text="Is Cal Late Early For Absent" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsMarkWOPHOP" runat="server" Text="Is Mark WOPHOP" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsMarkWOAHOAforLDur" runat="server" Text="Is Mark WOAHOAfor LDur" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsUseHHmmss" runat="server" Text="Is Use HHmmss" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsLateEarlyInStatus" runat="server" Text="Is Late Early In Status" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsConLeaveInSandwitch" runat="server" Text="Is Con Leave In Sandwitch" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsCalLateEarlyForHalfPresent" runat="server" Text="Is Cal Late Early For Half Present" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsMarkLateEarlyOnWo" runat="server" Text="Is Mark Late Early On Wo" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_MarkWeeklyOff_HolidayAbsentBoth" runat="server" Text="Mark Weekly Off Holiday Absent Both" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsAdjustLateComWithEarly" runat="server" Text="Is Adjust Late Com With Early" /></td></tr>
                <tr><td>Adjust Late Com With Early Days</td><td><telerik:RadNumericTextBox ID="txt_AdjustLateComWithEarlyDays" runat="server" /></td></tr>
                <tr><td>Flexible Shift Type</td><td><asp:DropDownList ID="drp_FlexibleShiftType" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_CalculateHalfCompOff" runat="server" Text="Calculate Half Comp Off" /></td></tr>
                <tr><td>Calculate Half Comp Off Mins</td><td><telerik:RadNumericTextBox ID="txt_CalculateHalfCompOffMins" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_CalculateNoCompOff" runat="server" Text="Calculate No Comp Off" /></td></tr>
                <tr><td>Calculate No Comp Off Mins</td><td><telerik:RadNumericTextBox ID="txt_CalculateNoCompOffMins" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsCalHalfCompOffNormalOT" runat="server" Text="Is Cal Half Comp Off Normal OT" /></td></tr>
                <tr><td>Cal Half Comp Off Normal OTMins</td><td><telerik:RadNumericTextBox ID="txt_CalHalfCompOffNormalOTMins" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsCalNoCompOffNormalOT" runat="server" Text="Is Cal No Comp Off Normal OT" /></td></tr>
                <tr><td>Cal No Comp Off Normal OTMins</td><td><telerik:RadNumericTextBox ID="txt_CalNoCompOffNormalOTMins" runat="server" /></td></tr>
                <tr><td>Applicable Leave Types</td><td><telerik:RadComboBox ID="cmb_ApplicableLeaveTypes" runat="server" CheckBoxes="true" /></td></tr>
                <tr><td>Leave Typesfor Encash</td><td><telerik:RadComboBox ID="cmb_LeaveTypesforEncash" runat="server" CheckBoxes="true" /></td></tr>
                <tr><td></td><td><telerik:RadButton ID="btn_Save" runat="server" Text="Save" OnClick="btn_Save_OnClick" /></td></tr>
            </table>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView2" runat="server">
            <table>
                <tr><td></td><td><asp:CheckBox ID="chk_IsDeductCon_Le_Ab_LateByDays" runat="server" Text="Is Deduct Con Le Ab Late By Days" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsContiLateByWithEarlyBy" runat="server" Text="Is Conti Late By With Early By" /></td></tr>
                <tr><td></td><td><asp:RadioButton ID="chk_MarkLateAbsent" runat="server" GroupName="ContiLate" Text="Mark Late Absent" /></td></tr>
                <tr><td>Mark Late Absent</td><td><asp:DropDownList ID="drp_MarkLateAbsent" runat="server"><asp:ListItem Value="Full Day" Text="Full Day" /><asp:ListItem Value="Half Day" Text="Half Day" /></asp:DropDownList></td></tr>
                <tr><td>Number Of Days</td><td><asp:DropDownList ID="drp_NumberOfDays" runat="server"><asp:ListItem Value="1" Text="1" /><asp:ListItem Value="2" Text="2" /><asp:ListItem Value="3" Text="3" /><asp:ListItem Value="4" Text="4" /><asp:ListItem Value="5" Text="5" /><asp:ListItem Value="6" Text="6" /><asp:ListItem Value="7" Text="7" /><asp:ListItem Value="8" Text="8" /><asp:ListItem Value="9" Text="9" /><asp:ListItem Value="10" Text="10" /><asp:ListItem Value="11" Text="11" /><asp:ListItem Value="12" Text="12" /><asp:ListItem Value="13" Text="13" /><asp:ListItem Value="14" Text="14" /><asp:ListItem Value="15" Text="15" /><asp:ListItem Value="16" Text="16" /><asp:ListItem Value="17" Text="17" /><asp:ListItem Value="18" Text="18" /><asp:ListItem Value="19" Text="19" /><asp:ListItem Value="20" Text="20" /><asp:ListItem Value="21" Text="21" /><asp:ListItem Value="22" Text="22" /><asp:ListItem Value="23" Text="23" /><asp:ListItem Value="24" Text="24" /><asp:ListItem Value="25" Text="25" /><asp:ListItem Value="26" Text="26" /><asp:ListItem Value="27" Text="27" /><asp:ListItem Value="28" Text="28" /><asp:ListItem Value="29" Text="29" /><asp:ListItem Value="30" Text="30" /><asp:ListItem Value="31" Text="31" /></asp:DropDownList></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsPerformSameConsecutiveLate" runat="server" Text="Is Perform Same Consecutive Late" /></td></tr>
                <tr><td></td><td><asp:RadioButton ID="rbtn_DeductLeaveforContinuous" runat="server" GroupName="ContiLate" Text="Deduct Leavefor Continuous" /></td></tr>
                <tr><td>Deduct Leave Dayfor Continuous</td><td><asp:DropDownList ID="drp_DeductLeaveDayforContinuous" runat="server"><asp:ListItem Value="Full Day" Text="Full Day" /><asp:ListItem Value="Half Day" Text="Half Day" /></asp:DropDownList></td></tr>
                <tr><td>Deduct Conti Late Leave Type1</td><td><asp:DropDownList ID="drp_DeductContiLateLeaveType1" runat="server" /></td></tr>
                <tr><td>Deduct Conti Late Leave Type2</td><td><asp:DropDownList ID="drp_DeductContiLateLeaveType2" runat="server" /></td></tr>
                <tr><td>Deduct Conti Late Leave Type3</td><td><asp:DropDownList ID="drp_DeductContiLateLeaveType3" runat="server" /></td></tr>
                <tr><td>Deduct Conti Late Leave Late For</td><td><asp:DropDownList ID="drp_DeductContiLateLeaveLateFor" runat="server"><asp:ListItem Value="1" Text="1" /><asp:ListItem Value="2" Text="2" /><asp:ListItem Value="3" Text="3" /><asp:ListItem Value="4" Text="4" /><asp:ListItem Value="5" Text="5" /><asp:ListItem Value="6" Text="6" /><asp:ListItem Value="7" Text="7" /><asp:ListItem Value="8" Text="8" /><asp:ListItem Value="9" Text="9" /><asp:ListItem Value="10" Text="10" /><asp:ListItem Value="11" Text="11" /><asp:ListItem Value="12" Text="12" /><asp:ListItem Value="13" Text="13" /><asp:ListItem Value="14" Text="14" /><asp:ListItem Value="15" Text="15" /><asp:ListItem Value="16" Text="16" /><asp:ListItem Value="17" Text="17" /><asp:ListItem Value="18" Text="18" /><asp:ListItem Value="19" Text="19" /><asp:ListItem Value="20" Text="20" /><asp:ListItem Value="21" Text="21" /><asp:ListItem Value="22" Text="22" /><asp:ListItem Value="23" Text="23" /><asp:ListItem Value="24" Text="24" /><asp:ListItem Value="25" Text="25" /><asp:ListItem Value="26" Text="26" /><asp:ListItem Value="27" Text="27" /><asp:ListItem Value="28" Text="28" /><asp:ListItem Value="29" Text="29" /><asp:ListItem Value="30" Text="30" /><asp:ListItem Value="31" Text="31" /></asp:DropDownList></td></tr>
                <tr><td>Recurring Late Absent Value</td><td><asp:TextBox ID="txt_RecurringLateAbsentValue" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsDeductCon_Le_Ab_EarlyByDays" runat="server" Text="Is Deduct Con Le Ab Early By Days" /></td></tr>
                <tr><td></td><td><asp:RadioButton ID="chk_IsMarkConEarly" runat="server" GroupName="ContiEarly" Text="Is Mark Con Early" /></td></tr>
                <tr><td>Absent Type Con Early</td><td><asp:DropDownList ID="drp_AbsentTypeConEarly" runat="server"><asp:ListItem Value="Full Day" Text="Full Day" /><asp:ListItem Value="Half Day" Text="Half Day" /></asp:DropDownList></td></tr>
                <tr><td>Con Early Day</td><td><asp:DropDownList ID="drp_ConEarlyDay" runat="server"><asp:ListItem Value="1" Text="1" /><asp:ListItem Value="2" Text="2" /><asp:ListItem Value="3" Text="3" /><asp:ListItem Value="4" Text="4" /><asp:ListItem Value="5" Text="5" /><asp:ListItem Value="6" Text="6" /><asp:ListItem Value="7" Text="7" /><asp:ListItem Value="8" Text="8" /><asp:ListItem Value="9" Text="9" /><asp:ListItem Value="10" Text="10" /><asp:ListItem Value="11" Text="11" /><asp:ListItem Value="12" Text="12" /><asp:ListItem Value="13" Text="13" /><asp:ListItem Value="14" Text="14" /><asp:ListItem Value="15" Text="15" /><asp:ListItem Value="16" Text="16" /><asp:ListItem Value="17" Text="17" /><asp:ListItem Value="18" Text="18" /><asp:ListItem Value="19" Text="19" /><asp:ListItem Value="20" Text="20" /><asp:ListItem Value="21" Text="21" /><asp:ListItem Value="22" Text="22" /><asp:ListItem Value="23" Text="23" /><asp:ListItem Value="24" Text="24" /><asp:ListItem Value="25" Text="25" /><asp:ListItem Value="26" Text="26" /><asp:ListItem Value="27" Text="27" /><asp:ListItem Value="28" Text="28" /><asp:ListItem Value="29" Text="29" /><asp:ListItem Value="30" Text="30" /><asp:ListItem Value="31" Text="31" /></asp:DropDownList></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsPerformSameConsecutiveEarly" runat="server" Text="Is Perform Same Consecutive Early" /></td></tr>
                <tr><td></td><td><asp:RadioButton ID="rbtn_IsDeductContiEarlyLeave" runat="server" GroupName="ContiEarly" Text="Is Deduct Conti Early Leave" /></td></tr>
                <tr><td>Deduct Conti Early Leave Day</td><td><asp:DropDownList ID="drp_DeductContiEarlyLeaveDay" runat="server"><asp:ListItem Value="Full Day" Text="Full Day" /><asp:ListItem Value="Half Day" Text="Half Day" /></asp:DropDownList></td></tr>
                <tr><td>Deduct Conti Early Leave Type1</td><td><asp:DropDownList ID="drp_DeductContiEarlyLeaveType1" runat="server" /></td></tr>
                <tr><td>Deduct Conti Early Leave Type2</td><td><asp:DropDownList ID="drp_DeductContiEarlyLeaveType2" runat="server" /></td></tr>
                <tr><td>Deduct Conti Early Leave Type3</td><td><asp:DropDownList ID="drp_DeductContiEarlyLeaveType3" runat="server" /></td></tr>
                <tr><td>Deduct Conti Early Leave Early For</td><td><asp:DropDownList ID="drp_DeductContiEarlyLeaveEarlyFor" runat="server"><asp:ListItem Value="1" Text="1" /><asp:ListItem Value="2" Text="2" /><asp:ListItem Value="3" Text="3" /><asp:ListItem Value="4" Text="4" /><asp:ListItem Value="5" Text="5" /><asp:ListItem Value="6" Text="6" /><asp:ListItem Value="7" Text="7" /><asp:ListItem Value="8" Text="8" /><asp:ListItem Value="9" Text="9" /><asp:ListItem Value="10" Text="10" /><asp:ListItem Value="11" Text="11" /><asp:ListItem Value="12" Text="12" /><asp:ListItem Value="13" Text="13" /><asp:ListItem Value="14" Text="14" /><asp:ListItem Value="15" Text="15" /><asp:ListItem Value="16" Text="16" /><asp:ListItem Value="17" Text="17" /><asp:ListItem Value="18" Text="18" /><asp:ListItem Value="19" Text="19" /><asp:ListItem Value="20" Text="20" /><asp:ListItem Value="21" Text="21" /><asp:ListItem Value="22" Text="22" /><asp:ListItem Value="23" Text="23" /><asp:ListItem Value="24" Text="24" /><asp:ListItem Value="25" Text="25" /><asp:ListItem Value="26" Text="26" /><asp:ListItem Value="27" Text="27" /><asp:ListItem Value="28" Text="28" /><asp:ListItem Value="29" Text="29" /><asp:ListItem Value="30" Text="30" /><asp:ListItem Value="31" Text="31" /></asp:DropDownList></td></tr>
                <tr><td>Recurring Early Absent Value</td><td><asp:TextBox ID="txt_RecurringEarlyAbsentValue" runat="server" /></td></tr>
                <tr><td></td><td><telerik:RadButton ID="RadButton1" runat="server" Text="Save" OnClick="btn_Save_OnClick" /></td></tr>
            </table>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView3" runat="server">
            <table>
                <tr><td>Late Early Recurring Type</td><td><asp:DropDownList ID="drp_LateEarlyRecurringType" runat="server"><asp:ListItem Value="Daily Basis" Text="Daily Basis" /><asp:ListItem Value="Monthly Basis" Text="Monthly Basis" /></asp:DropDownList></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsDeduct_Le_Ab_LateByMins" runat="server" Text="Is Deduct Le Ab Late By Mins" /></td></tr>
                <tr><td></td><td><asp:RadioButton ID="rbtn_IsMarkHalfDayLateBy" runat="server" GroupName="LateBy" Text="Is Mark Half Day Late By" /></td></tr>
                <tr><td>Late By Min</td><td><telerik:RadNumericTextBox ID="txt_LateByMin" runat="server" /></td></tr>
                <tr><td></td><td><asp:RadioButton ID="rbtn_IsDeductLateByLeave" runat="server" GroupName="LateBy" Text="Is Deduct Late By Leave" /></td></tr>
                <tr><td>Deduct Late By Leave Day</td><td><asp:DropDownList ID="drp_DeductLateByLeaveDay" runat="server"><asp:ListItem Value="Full Day" Text="Full Day" /><asp:ListItem Value="Half Day" Text="Half Day" /></asp:DropDownList></td></tr>
                <tr><td>Deduct Late By Leave Type1</td><td><asp:DropDownList ID="drp_DeductLateByLeaveType1" runat="server" /></td></tr>
                <tr><td>Deduct Late By Leave Type2</td><td><asp:DropDownList ID="drp_DeductLateByLeaveType2" runat="server" /></td></tr>
                <tr><td>Deduct Late By Leave Type3</td><td><asp:DropDownList ID="drp_DeductLateByLeaveType3" runat="server" /></td></tr>
                <tr><td>Deduct Late By Leave Late For</td><td><telerik:RadNumericTextBox ID="txt_DeductLateByLeaveLateFor" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsDeductLeaveWhenAbsent" runat="server" Text="Is Deduct Leave When Absent" /></td></tr>
                <tr><td>Absent Leave Duduction Type</td><td><asp:DropDownList ID="drp_AbsentLeaveDuductionType" runat="server"><asp:ListItem Value="Full Day" Text="Full Day" /><asp:ListItem Value="Half Day" Text="Half Day" /></asp:DropDownList></td></tr>
                <tr><td>Absent Leave Duduction1</td><td><asp:DropDownList ID="drp_AbsentLeaveDuduction1" runat="server" /></td></tr>
                <tr><td>Absent Leave Duduction2</td><td><asp:DropDownList ID="drp_AbsentLeaveDuduction2" runat="server" /></td></tr>
                <tr><td>Absent Leave Duduction3</td><td><asp:DropDownList ID="drp_AbsentLeaveDuduction3" runat="server" /></td></tr>
                <tr><td>Absent Leave Duduction For</td><td><asp:DropDownList ID="drp_AbsentLeaveDuductionFor" runat="server"><asp:ListItem Value="1" Text="1" /><asp:ListItem Value="2" Text="2" /><asp:ListItem Value="3" Text="3" /><asp:ListItem Value="4" Text="4" /><asp:ListItem Value="5" Text="5" /><asp:ListItem Value="6" Text="6" /><asp:ListItem Value="7" Text="7" /><asp:ListItem Value="8" Text="8" /><asp:ListItem Value="9" Text="9" /><asp:ListItem Value="10" Text="10" /><asp:ListItem Value="11" Text="11" /><asp:ListItem Value="12" Text="12" /><asp:ListItem Value="13" Text="13" /><asp:ListItem Value="14" Text="14" /><asp:ListItem Value="15" Text="15" /><asp:ListItem Value="16" Text="16" /><asp:ListItem Value="17" Text="17" /><asp:ListItem Value="18" Text="18" /><asp:ListItem Value="19" Text="19" /><asp:ListItem Value="20" Text="20" /><asp:ListItem Value="21" Text="21" /><asp:ListItem Value="22" Text="22" /><asp:ListItem Value="23" Text="23" /><asp:ListItem Value="24" Text="24" /><asp:ListItem Value="25" Text="25" /><asp:ListItem Value="26" Text="26" /><asp:ListItem Value="27" Text="27" /><asp:ListItem Value="28" Text="28" /><asp:ListItem Value="29" Text="29" /><asp:ListItem Value="30" Text="30" /><asp:ListItem Value="31" Text="31" /></asp:DropDownList></td></tr>
                <tr><td></td><td><asp:CheckBox ID="chk_IsDeduct_Le_Ab_EarlByMins" runat="server" Text="Is Deduct Le Ab Earl By Mins" /></td></tr>
                <tr><td></td><td><asp:RadioButton ID="chk_IsIsMarkHalfDay" runat="server" GroupName="EarlyBy" Text="Is Is Mark Half Day" /></td></tr>
                <tr><td>Early By Min</td><td><telerik:RadNumericTextBox ID="txt_EarlyByMin" runat="server" /></td></tr>
                <tr><td></td><td><asp:RadioButton ID="rbtn_IsDeductEarlyByLeave" runat="server" GroupName="EarlyBy" Text="Is Deduct Early By Leave" /></td></tr>
                <tr><td>Deduct Early By Leave Day</td><td><asp:DropDownList ID="drp_DeductEarlyByLeaveDay" runat="server"><asp:ListItem Value="Full Day" Text="Full Day" /><asp:ListItem Value="Half Day" Text="Half Day" /></asp:DropDownList></td></tr>
                <tr><td>Deduct Early By Leave Type1</td><td><asp:DropDownList ID="drp_DeductEarlyByLeaveType1" runat="server" /></td></tr>
                <tr><td>Deduct Early By Leave Type2</td><td><asp:DropDownList ID="drp_DeductEarlyByLeaveType2" runat="server" /></td></tr>
                <tr><td>Deduct Early By Leave Type3</td><td><asp:DropDownList ID="drp_DeductEarlyByLeaveType3" runat="server" /></td></tr>
                <tr><td>Deduct Early By Leave Early For</td><td><telerik:RadNumericTextBox ID="txt_DeductEarlyByLeaveEarlyFor" runat="server" /></td></tr>
                <tr><td></td><td><telerik:RadButton ID="RadButton3" runat="server" Text="Save" OnClick="btn_Save_OnClick" /></td></tr>
            </table>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</form>
</body>
</html>
