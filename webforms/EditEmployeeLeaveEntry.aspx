<%@ Page Language="C#" Inherits="EditEmployeeLeaveEntry" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Edit Employee Leave Entry</title>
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
    <table>
        <tr><td>Employee</td><td><asp:TextBox ID="txt_EmployeeName" runat="server" ReadOnly="true" /> <asp:Label ID="lbl_EmployeeId" runat="server" Visible="false" /></td></tr>
        <tr><td>Leave Type</td><td><asp:DropDownList ID="drp_LeaveType" runat="server" /></td></tr>
        <tr><td>Applied By</td><td><asp:Label ID="lbl_LeaveAppliedBy" runat="server" /></td></tr>
        <tr><td>Day Type</td><td><asp:RadioButtonList ID="rbtnlist_DayType" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="1.00" Text="Full Day" Selected="True" />
                <asp:ListItem Value=".50" Text="Half Day" />
            </asp:RadioButtonList></td></tr>
        <tr><td>Session</td><td><asp:DropDownList ID="drp_Session" runat="server">
                <asp:ListItem Value="All" Text="All" />
                <asp:ListItem Value="Session1" Text="Session 1" />
                <asp:ListItem Value="Session2" Text="Session 2" />
            </asp:DropDownList></td></tr>
        <tr><td>From Date</td><td><telerik:RadDatePicker ID="DTP_FromDate" runat="server" /></td></tr>
        <tr><td>To Date</td><td><telerik:RadDatePicker ID="DTP_ToDate" runat="server" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="chk_IsApproved" runat="server" Text="Approved" /></td></tr>
        <tr><td>Approved By</td><td><asp:TextBox ID="txt_ApprovedBy" runat="server" /></td></tr>
        <tr><td>Remarks</td><td><asp:TextBox ID="txt_Remarks" runat="server" TextMode="MultiLine" /></td></tr>
    </table>
    <telerik:RadButton ID="btn_Update" runat="server" Text="Update" OnClick="btn_Save_OnClick" />
</form>
</body>
</html>
