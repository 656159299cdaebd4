<%@ Page Language="C#" Inherits="ChangePassword" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Change Password</title></head>
<body>
<form id="form1" runat="server">
    <h2>Change Password</h2>
    <table>
        <tr><td>Old Password</td><td><asp:TextBox ID="txt_OldPassword" runat="server" TextMode="Password" /></td></tr>
        <tr><td>New Password</td><td><asp:TextBox ID="txt_NewPassword" runat="server" TextMode="Password" /></td></tr>
    </table>
    <asp:Button ID="btn_ChangePassword" runat="server" Text="Change Password" OnClick="btn_ChangePassword_Click" />
    <br />
    <asp:Label ID="lbl_Message" runat="server" ForeColor="Red" />
</form>
</body>
</html>
