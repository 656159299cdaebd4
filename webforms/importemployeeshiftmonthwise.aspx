<%@ Page Language="C#" Inherits="ImportEmployeeShiftMonthWise" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Import Employee Shift Month Wise</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadWindow ID="ImportDialog" runat="server" Title="Import Employee Shift" VisibleOnPageLoad="true">
        <ContentTemplate>
            <telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
                Month <asp:DropDownList ID="drp_Month" runat="server" />
                Year <asp:DropDownList ID="drp_Year" runat="server" />
                <asp:Button ID="btn_Export" runat="server" Text="Export Shift Register" OnClick="btn_Export_OnClick" />
                <asp:LinkButton ID="lnk_FileFormat" runat="server" Text="File Format" OnClick="lnk_FileFormat_Click" />
                <br />
                CSV file <telerik:RadAsyncUpload ID="fleup_Path" runat="server" />
                <asp:Button ID="btn_Import" runat="server" Text="Import" OnClick="btn_Import_OnClick" />
                <asp:Button ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_OnClick" />
            </telerik:RadAjaxPanel>
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
