<%@ Page Language="C#" Inherits="AssignEmployeeLeaveEntry" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Assign Employee Leave Entry</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
    <table>
        <tr><td>From Date</td><td><telerik:RadDatePicker ID="dtp_FromDate" runat="server" /></td>
            <td>To Date</td><td><telerik:RadDatePicker ID="dtp_ToDate" runat="server" /></td></tr>
        <tr><td>Leave Type</td><td><asp:DropDownList ID="drp_LeaveType" runat="server" /></td>
            <td>Day Type</td><td><asp:RadioButtonList ID="rbtnlist_DayType" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="1.00" Text="Full Day" Selected="True" />
                <asp:ListItem Value=".50" Text="Half Day" />
            </asp:RadioButtonList></td></tr>
        <tr><td>Session</td><td><asp:DropDownList ID="drp_Session" runat="server">
                <asp:ListItem Value="Session1" Text="Session 1" />
                <asp:ListItem Value="Session2" Text="Session 2" />
            </asp:DropDownList></td>
            <td><asp:CheckBox ID="chk_IsApproved" runat="server" Text="Approved" Checked="true" /></td>
            <td>Approved By <asp:TextBox ID="txt_ApprovedBy" runat="server" /></td></tr>
        <tr><td>Remarks</td><td colspan="3"><asp:TextBox ID="txt_Remarks" runat="server" TextMode="MultiLine" /></td></tr>
    </table>
    <telerik:RadButton ID="btn_AssignLeaveEntryEntry" runat="server" Text="Assign Leave to Selected Employees" OnClick="btn_AssignLeaveEntry_OnClick" />
    <telerik:RadGrid ID="Grid_Employee" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" AllowSorting="true"
        AllowMultiRowSelection="true" PageSize="50"
        OnNeedDataSource="Grid_Employee_NeedDataSource" OnSortCommand="Grid_Employee_SortCommand">
        <MasterTableView DataKeyNames="EmployeeId">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="SelectColumn" />
                <telerik:GridBoundColumn UniqueName="EmployeeId" DataField="EmployeeId" HeaderText="Id" Display="false" />
                <telerik:GridBoundColumn UniqueName="EmployeeCode" DataField="EmployeeCode" HeaderText="Employee Code" />
                <telerik:GridBoundColumn UniqueName="EmployeeName" DataField="EmployeeName" HeaderText="Employee Name" />
                <telerik:GridBoundColumn UniqueName="CompanySName" DataField="CompanySName" HeaderText="Company" />
                <telerik:GridBoundColumn UniqueName="DepartmentSName" DataField="DepartmentSName" HeaderText="Department" />
                <telerik:GridBoundColumn UniqueName="CategorySName" DataField="CategorySName" HeaderText="Category" />
                <telerik:GridBoundColumn UniqueName="Gender" DataField="Gender" HeaderText="Gender" />
                <telerik:GridBoundColumn UniqueName="DOJ" DataField="DOJ" HeaderText="Date Of Joining" DataFormatString="{0:yyyy-MM-dd}" />
                <telerik:GridBoundColumn UniqueName="DOC" DataField="DOC" HeaderText="Date Of Confirmation" DataFormatString="{0:yyyy-MM-dd}" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
