<%@ Page Language="C#" Inherits="ImportEmployeeLeaveEntries" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Import Employee Leave Entries</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadWindow ID="ImportDialog" runat="server" Title="Import Employee Leave Entries" VisibleOnPageLoad="true">
        <ContentTemplate>
            CSV file <telerik:RadAsyncUpload ID="fleup_Path" runat="server" />
            <asp:Button ID="btn_Import" runat="server" Text="Import" OnClick="btn_Import_OnClick" />
            <asp:Button ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_OnClick" />
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
