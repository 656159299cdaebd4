<%@ Page Language="C#" Inherits="AddEditDevice" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Device</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <table>
        <tr><td>Short Name</td><td><asp:TextBox ID="txt_DeviceSName" runat="server" /></td></tr>
        <tr><td>Full Name</td><td><asp:TextBox ID="txt_DeviceFName" runat="server" /></td></tr>
        <tr><td>Serial Number</td><td><asp:TextBox ID="txt_SerialNumber" runat="server" /></td></tr>
        <tr><td>Connection Type</td><td><asp:DropDownList ID="drp_ConnectionType" runat="server"><asp:ListItem Value="TCP / IP" Text="TCP / IP" /><asp:ListItem Value="USB" Text="USB" /></asp:DropDownList></td></tr>
        <tr><td>IP Address</td><td><asp:TextBox ID="txt_IpAddress" runat="server" /></td></tr>
        <tr><td>Direction</td><td><asp:DropDownList ID="drp_DeviceDirection" runat="server"><asp:ListItem Value="In Device" Text="In Device" /><asp:ListItem Value="Out Device" Text="Out Device" /><asp:ListItem Value="Alternate In\Out Device" Text="Alternate In\Out Device" /><asp:ListItem Value="System Direction(In\Out Device)" Text="System Direction(In\Out Device)" /></asp:DropDownList></td></tr>
        <tr><td></td><td><asp:Button ID="btn_Save" runat="server" Text="Save" OnClick="btn_Save_OnClick" /></td></tr>
    </table>
</form>
</body>
</html>
