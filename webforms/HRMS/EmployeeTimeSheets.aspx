<%@ Page Language="C#" Inherits="HRMS_EmployeeTimeSheets" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee Time Sheets</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadGrid ID="Grid_EmployeeTimeSheet" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="20"
        OnNeedDataSource="Grid_EmployeeTimeSheet_NeedDataSource">
        <MasterTableView DataKeyNames="EmployeesTimeSheetId">
            <Columns>
                <telerik:GridBoundColumn DataField="EmployeeCode" HeaderText="Employee Code" />
                <telerik:GridBoundColumn DataField="EmployeeName" HeaderText="Employee Name" />
                <telerik:GridBoundColumn DataField="StartDate" HeaderText="Start Date" DataFormatString="{0:dd-MMM-yyyy}" />
                <telerik:GridBoundColumn DataField="EndDate" HeaderText="End Date" DataFormatString="{0:dd-MMM-yyyy}" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
