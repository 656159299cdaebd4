<%@ Page Language="C#" Inherits="ImportEmployeeLeaveBalance" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Import Employee Leave Balance</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
        <telerik:RadWindow ID="RadWindow_ImportLeaves" runat="server" Title="Import Employee Leave Balance" VisibleOnPageLoad="true">
            <ContentTemplate>
                <table>
                    <tr><td>Year</td><td><asp:DropDownList ID="drp_Year" runat="server" /></td></tr>
                    <tr><td>File (CSV)</td><td><telerik:RadAsyncUpload ID="fleup_Path" runat="server" MaxFileInputsCount="1" /></td></tr>
                    <tr><td></td><td><asp:CheckBox ID="chk_IsOverride" runat="server" Text="Override existing balance" /></td></tr>
                    <tr><td></td><td><asp:CheckBox ID="chk_IsUploadFull" runat="server" Text="Upload full balance (taken leave is deducted)" /></td></tr>
                </table>
                <asp:Button ID="btn_Import" runat="server" Text="Import" OnClick="btn_Import_OnClick" />
                <asp:Button ID="btn_Export" runat="server" Text="Export (template)" OnClick="btn_Export_Click" />
                <asp:Button ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_OnClick" />
                <br />
                <asp:Label ID="lbl_msg" runat="server" />
            </ContentTemplate>
        </telerik:RadWindow>
    </telerik:RadAjaxPanel>
</form>
</body>
</html>
