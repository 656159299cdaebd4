<%@ Page Language="C#" Inherits="ImportEmployeeDetails" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Import Employee Details</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <telerik:RadAjaxLoadingPanel ID="ralp" runat="server" />
    <telerik:RadWindow ID="ImportDialog" runat="server" VisibleOnPageLoad="true">
        <ContentTemplate>
            <telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server" LoadingPanelID="ralp">
                <asp:HyperLink ID="lnk_FileFormat" runat="server" Text="File Format" />
                <br />
                <asp:Label ID="Label1" runat="server" Text="CSV file" />
                <telerik:RadAsyncUpload ID="fleup_Path" runat="server" />
                <telerik:RadButton ID="btn_Import" runat="server" Text="Import" OnClick="btn_Import_OnClick" />
                <telerik:RadButton ID="btn_ImportSelectedDetails" runat="server" Text="Import Selected Details" OnClick="btn_ImportEmployeesSelectedDetails_OnClick" />
                <telerik:RadButton ID="btn_ExportProfileDetails" runat="server" Text="Export Profile Details" OnClick="btn_ExportProfileDetails_OnClick" />
                <telerik:RadButton ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_OnClick" />
            </telerik:RadAjaxPanel>
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
