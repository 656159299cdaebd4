<%@ Page Language="C#" Inherits="DeviceUsersWithAttPhoto" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Users in Device</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    Serial Number: <asp:Label ID="lbl_SerialNumber" runat="server" />
    <telerik:RadGrid ID="Grid_UserInDevice" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="20"
        OnNeedDataSource="Grid_UserInDevice_NeedDataSource">
        <MasterTableView>
            <Columns>
                <telerik:GridBoundColumn DataField="EmployeeCodeInDevice" HeaderText="User Id" />
                <telerik:GridBoundColumn DataField="EmployeeName" HeaderText="Name in Device" />
                <telerik:GridBoundColumn DataField="NameInDB" HeaderText="Employee Name" />
                <telerik:GridBoundColumn DataField="Privilege" HeaderText="Privilege" />
                <telerik:GridBoundColumn DataField="BioId" HeaderText="Bio Id" />
                <telerik:GridBoundColumn DataField="CardNumber" HeaderText="Card Number" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
