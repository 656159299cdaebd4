<%@ Page Language="C#" Inherits="ManualParallelDataLogs" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Manual Parallel Data Logs</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadWindow ID="DailyDialog" runat="server" Title="Export Device Logs to the Parallel Database" VisibleOnPageLoad="true">
        <ContentTemplate>
            <asp:Panel ID="Panel1" runat="server">
                <table>
                    <tr><td>From Date</td><td><telerik:RadDatePicker ID="dtp_FromDate" runat="server" /></td></tr>
                    <tr><td>To Date</td><td><telerik:RadDatePicker ID="dtp_ToDate" runat="server" /></td></tr>
                </table>
                <asp:Button ID="btn_ExportToDB" runat="server" Text="Export to Database" OnClick="btn_ExportToDB_Click" />
                <telerik:RadButton ID="btn_Close" runat="server" Text="Close" OnClientClick="window.close(); return false;" />
                <br />
                <asp:Label ID="lbl_Message" runat="server" />
            </asp:Panel>
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
