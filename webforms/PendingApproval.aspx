<%@ Page Language="C#" Inherits="PendingApproval" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Pending Approval</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    From Date <telerik:RadDatePicker ID="dtp_FromDate" runat="server" />
    To Date <telerik:RadDatePicker ID="dtp_ToDate" runat="server" />
    <asp:Button ID="btn_Filter" runat="server" Text="Filter" OnClick="btn_Filter_Click" />
    <asp:Button ID="btn_Approve" runat="server" Text="Approve" OnClick="btn_Approve_Click" />
    <asp:Button ID="btn_Decline" runat="server" Text="Decline" OnClick="btn_Decline_Click" />
    <asp:Button ID="btn_ExportToExcel" runat="server" Text="Export To Excel" OnClick="btn_ExportToExcel_Click" />
    <telerik:RadGrid ID="Grid_PendingApproval" runat="server" AutoGenerateColumns="false" AllowMultiRowSelection="true" AllowSorting="true"
        OnNeedDataSource="Grid_PendingApproval_NeedDataSource">
        <MasterTableView>
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="SelectColumn" />
                <telerik:GridBoundColumn UniqueName="Id" DataField="Id" Display="false" />
                <telerik:GridBoundColumn UniqueName="ApplicationType" DataField="ApplicationType" HeaderText="Application Type" />
                <telerik:GridBoundColumn UniqueName="EmployeeId" DataField="EmployeeId" Display="false" />
                <telerik:GridBoundColumn UniqueName="EmployeeCode" DataField="EmployeeCode" HeaderText="Employee Code" />
                <telerik:GridBoundColumn UniqueName="EmployeeName" DataField="EmployeeName" HeaderText="Employee Name" />
                <telerik:GridBoundColumn UniqueName="StrFromDate" DataField="StrFromDate" HeaderText="From Date" />
                <telerik:GridBoundColumn UniqueName="StrToDate" DataField="StrToDate" HeaderText="To Date" />
                <telerik:GridBoundColumn UniqueName="LeaveTypeName" DataField="LeaveTypeName" HeaderText="Leave Type" />
                <telerik:GridBoundColumn UniqueName="LeaveStatus" DataField="LeaveStatus" HeaderText="Leave Status" />
                <telerik:GridBoundColumn UniqueName="Begintime" DataField="Begintime" HeaderText="Begin Time" />
                <telerik:GridBoundColumn UniqueName="EndTime" DataField="EndTime" HeaderText="End Time" />
                <telerik:GridBoundColumn UniqueName="ApplicableSession" DataField="ApplicableSession" HeaderText="Session" />
                <telerik:GridBoundColumn UniqueName="OutDoorType" DataField="OutDoorType" HeaderText="Out Door Type" />
                <telerik:GridBoundColumn UniqueName="LeaveTypeId" DataField="LeaveTypeId" Display="false" />
                <telerik:GridBoundColumn UniqueName="Remarks" DataField="Remarks" HeaderText="Remarks" />
                <telerik:GridBoundColumn UniqueName="AppliedDate" DataField="AppliedDate" HeaderText="Applied Date" />
                <telerik:GridBoundColumn UniqueName="LeaveAppliedBy" DataField="LeaveAppliedBy" HeaderText="Applied By" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
