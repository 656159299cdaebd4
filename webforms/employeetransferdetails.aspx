<%@ Page Language="C#" Inherits="EmployeeTransferDetails" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee Transfer Details</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadGrid ID="Grid_EmployeeTransfer" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="20"
        OnNeedDataSource="Grid_EmployeeTransfer_NeedDataSource">
        <MasterTableView DataKeyNames="EmployeeTransferId">
            <Columns>
                <telerik:GridBoundColumn DataField="EmployeeCode" HeaderText="Employee Code" />
                <telerik:GridBoundColumn DataField="EmployeeName" HeaderText="Employee Name" />
                <telerik:GridBoundColumn DataField="CompanySName" HeaderText="Company" />
                <telerik:GridBoundColumn DataField="DepartmentSName" HeaderText="Department" />
                <telerik:GridBoundColumn DataField="CategorySName" HeaderText="Category" />
                <telerik:GridBoundColumn DataField="Location" HeaderText="Location" />
                <telerik:GridBoundColumn DataField="Designation" HeaderText="Designation" />
                <telerik:GridBoundColumn DataField="EffectiveFrom" HeaderText="Effective From" DataFormatString="{0:dd-MMM-yyyy}" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
