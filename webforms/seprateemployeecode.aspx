<%@ Page Language="C#" Inherits="SeprateEmployeeCode" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Separate Employee Code</title></head>
<body>
<form id="form1" runat="server">
    <asp:Button ID="btn_SeprateStringCodeNumericCode" runat="server" Text="Separate String Code and Numeric Code" OnClick="btn_SeprateStringCodeNumericCode_Click" />
    <asp:Button ID="btn_MigrateMasterValue" runat="server" Text="Migrate Master Values" OnClick="btn_MigrateMasterValue_Click" />
    <asp:Label ID="lbl_Message" runat="server" />
</form>
</body>
</html>
