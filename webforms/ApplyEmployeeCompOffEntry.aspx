<%@ Page Language="C#" Inherits="ApplyEmployeeCompOffEntry" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Apply Employee Comp Off Entry</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <table>
        <tr><td>Employee</td><td><telerik:RadComboBox ID="drp_Employee" runat="server" AutoPostBack="true" OnSelectedIndexChanged="drp_Employee_SelectedIndexChanged" /></td></tr>
        <tr><td>Leave Date</td><td><telerik:RadDatePicker ID="dtp_FromDate" runat="server" /></td></tr>
        <tr><td>Present Day (WOP/HOP)</td><td><asp:DropDownList ID="drp_PresentDay" runat="server" /></td></tr>
        <tr><td>Balance</td><td><asp:TextBox ID="txt_Balance" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Leave Status</td><td><asp:DropDownList ID="drp_LeaveStatus" runat="server">
            <asp:ListItem Value="1.00" Text="Full Day" />
            <asp:ListItem Value=".50" Text="Half Day" />
        </asp:DropDownList></td></tr>
        <tr><td>Remarks</td><td><asp:TextBox ID="txt_Remarks" runat="server" TextMode="MultiLine" /></td></tr>
    </table>
    <asp:Button ID="btn_ApplyCompOff" runat="server" Text="Apply Comp Off" OnClick="btn_ApplyCompOff_Click" />
</form>
</body>
</html>
