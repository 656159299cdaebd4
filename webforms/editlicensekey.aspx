<%@ Page Language="C#" Inherits="EditLicenseKey" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Edit License Key</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadWindow ID="EditLicenseDialog" runat="server" Title="Edit License Key" VisibleOnPageLoad="true">
        <ContentTemplate>
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <table>
                        <tr><td>Activation Code</td><td><asp:TextBox ID="txt_ActivationCode" runat="server" ReadOnly="true" /></td></tr>
                        <tr><td>License Key</td><td><asp:TextBox ID="txt_LicenseKey" runat="server" TextMode="MultiLine" /></td></tr>
                        <tr><td>Devices</td><td><asp:Label ID="lbl_VendorDeviceCount" runat="server" /></td></tr>
                        <tr><td>Partner Name</td><td><asp:TextBox ID="txt_PartnerName" runat="server" /></td></tr>
                        <tr><td>Partner Email Id</td><td><asp:TextBox ID="txt_PartnerEmailId" runat="server" /></td></tr>
                        <tr><td>Partner Address</td><td><asp:TextBox ID="txt_PartnerAddress" runat="server" /></td></tr>
                        <tr><td>Partner Company Name</td><td><asp:TextBox ID="txt_PartnerCompanyName" runat="server" /></td></tr>
                        <tr><td>Mobile Number</td><td><asp:TextBox ID="txt_MobileNumber" runat="server" /></td></tr>
                    </table>
                    <telerik:RadButton ID="btn_Save" runat="server" Text="Save" OnClick="btn_Save_OnClick" />
                    <telerik:RadButton ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_OnClick" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
