<%@ Page Language="C#" Inherits="Reports_FilterEmployees" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Select Multiple Employees</title></head>
<body>
<form id="form1" runat="server">
    <asp:CheckBoxList ID="chk_Employees" runat="server" />
    <asp:Button ID="btn_Ok" runat="server" Text="OK" OnClick="btn_Ok_OnClick" />
</form>
</body>
</html>
