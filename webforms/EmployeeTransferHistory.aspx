<%@ Page Language="C#" Inherits="EmployeeTransferHistory" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee Transfer History</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <asp:Button ID="btn_Filter" runat="server" Text="Filter" OnClick="btn_Filter_Click" />
    <telerik:RadGrid ID="Grid_EmployeeCompOffEarned" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="20"
        OnNeedDataSource="Grid_EmployeeCompOffEarned_NeedDataSource" OnItemCommand="Grid_EmployeeCompOffEntries_OnItemCommand">
        <MasterTableView CommandItemDisplay="Top">
            <CommandItemSettings ShowAddNewRecordButton="false" ShowExportToExcelButton="true" />
            <Columns>
                <telerik:GridBoundColumn DataField="Employeecode" HeaderText="Employee Code" />
                <telerik:GridBoundColumn DataField="Employeename" HeaderText="Employee Name" />
                <telerik:GridBoundColumn DataField="DOJ" HeaderText="Date of Joining" DataFormatString="{0:dd-MMM-yyyy}" />
                <telerik:GridBoundColumn DataField="TransferDate" HeaderText="Transfer Date" DataFormatString="{0:dd-MMM-yyyy}" />
                <telerik:GridBoundColumn DataField="UpdatedOn" HeaderText="Updated On" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
