<%@ Page Language="C#" Inherits="ReportingManagerList" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Reporting Managers</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <asp:Label ID="lbl_Employeecods" runat="server" />
    <br />
    <asp:Button ID="btn_DeleteAllSelected" runat="server" Text="Delete Selected" OnClick="btn_DeleteAllSelected_Click" OnClientClick="return confirm('Delete the selected reporting managers?');" />
    <telerik:RadGrid ID="Grid_Employee" runat="server" AutoGenerateColumns="false" AllowMultiRowSelection="true" AllowPaging="true" PageSize="20"
        OnNeedDataSource="Grid_Employee_NeedDataSource" OnDeleteCommand="Grid_Employee_OnDeleteCommand">
        <MasterTableView DataKeyNames="ReportingManagerId">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="SelectColumn" />
                <telerik:GridBoundColumn UniqueName="ReportingManagerId" DataField="ReportingManagerId" HeaderText="Manager Id" />
                <telerik:GridBoundColumn DataField="EmployeeCode" HeaderText="Employee Code" />
                <telerik:GridBoundColumn DataField="EmployeeName" HeaderText="Employee Name" />
                <telerik:GridBoundColumn DataField="ManagerLevel" HeaderText="Level" />
                <telerik:GridBoundColumn DataField="CompanySName" HeaderText="Company" />
                <telerik:GridBoundColumn DataField="DepartmentSName" HeaderText="Department" />
                <telerik:GridBoundColumn DataField="CategorySName" HeaderText="Category" />
                <telerik:GridButtonColumn UniqueName="DeleteColumn" CommandName="Delete" ButtonType="ImageButton" ImageUrl="~/Images/Delete.gif" Text="Delete" ConfirmText="Delete this reporting manager?" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
