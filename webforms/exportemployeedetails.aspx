<%@ Page Language="C#" Inherits="ExportEmployeeDetails" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Export Employee Details</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
