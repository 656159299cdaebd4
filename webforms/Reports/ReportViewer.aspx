<%@ Page Language="C#" Inherits="Reports_ReportViewerPage" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Report</title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lbl_Message" runat="server" />
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" />
</form>
</body>
</html>
