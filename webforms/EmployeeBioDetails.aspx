<%@ Page Language="C#" Inherits="EmployeeBioDetails" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee Biometric Details</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" DecoratedControls="All" />
    <telerik:RadWindow ID="ImportDialog" runat="server" Title="Employee Biometric Details" VisibleOnPageLoad="true">
        <ContentTemplate>
            <table>
                <tr><td>Employee Code In Device</td><td><asp:TextBox ID="txt_EmployeeCodeInDevice" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Serial Number</td><td><asp:Label ID="lbl_SeriaNumber" runat="server" /></td></tr>
                <tr><td>Name In Device</td><td><asp:TextBox ID="txt_EmployeeDeviceName" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Employee Name</td><td><asp:TextBox ID="txt_Name" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Privilege</td><td><asp:DropDownList ID="drp_Privilege" runat="server" Enabled="false">
                    <asp:ListItem Value="" Text="" />
                    <asp:ListItem Value="Common User" Text="Common User" />
                    <asp:ListItem Value="Administrator" Text="Administrator" />
                    <asp:ListItem Value="Enroller" Text="Enroller" />
                    <asp:ListItem Value="Super Administrator" Text="Super Administrator" />
                </asp:DropDownList></td></tr>
                <tr><td>Password</td><td><asp:TextBox ID="txt_Password" runat="server" /></td></tr>
                <tr><td>Card Number</td><td><asp:TextBox ID="txt_CardNumber" runat="server" /></td></tr>
                <tr><td>Card Issued (times)</td><td><asp:DropDownList ID="drp_IssueTime" runat="server">
                    <asp:ListItem Value="0" /><asp:ListItem Value="1" /><asp:ListItem Value="2" /><asp:ListItem Value="3" />
                    <asp:ListItem Value="4" /><asp:ListItem Value="5" />
                </asp:DropDownList></td></tr>
                <tr><td>QR Code</td><td><asp:TextBox ID="txt_QRCode" runat="server" ReadOnly="true" /></td></tr>
            </table>
            <asp:Button ID="btn_Save" runat="server" Text="Save" OnClick="btn_Save_OnClick" />
            <asp:Label ID="lbl_Error" runat="server" />
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
