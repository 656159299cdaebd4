<%@ Page Language="C#" Inherits="UpdateCompoffBalance" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Update Comp Off Balance</title></head>
<body>
<form id="form1" runat="server">
    Employee Code <asp:TextBox ID="txt_EmployeeCode" runat="server" />
    Year <asp:DropDownList ID="drp_Year" runat="server" />
    <br />
    <asp:Button ID="btn_Credit" runat="server" Text="Update Comp Off Balance" OnClick="btn_Credit_Click" />
    <asp:Button ID="btn_Credit_AllYears" runat="server" Text="Update Comp Off Balance (All Years)" OnClick="btn_Credit_AllYears_Click" />
    <asp:Button ID="btn_Credit_EarnedLeave" runat="server" Text="Credit Earned Leave" OnClick="btn_CreditEarnedLeave_Click" />
    <asp:Button ID="btn_MigrateMasterValues" runat="server" Text="Migrate Master Values" OnClick="btn_MigrateMasterValues_Click" />
    <br />
    <asp:Label ID="lbl_Message" runat="server" />
</form>
</body>
</html>
