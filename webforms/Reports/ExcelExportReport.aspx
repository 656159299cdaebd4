<%@ Page Language="C#" Inherits="Reports_ReportViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Export</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
</form>
</body>
</html>
