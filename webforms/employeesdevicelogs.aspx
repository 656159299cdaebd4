<%@ Page Language="C#" Inherits="EmployeesDeviceLogs" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Employees Device Logs</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function ShowEditForm(EmployeeCodeInDevice, SwipeDateTime, BiometricId, AttenndanceMarkingType, rowIndex) {
                var w = $find("<%= AssignEmployeesDeviceLogs.ClientID %>");
                if (w) { w.show(); }
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
    <asp:HiddenField ID="hdn_IsAllowUpdateDeviceLogs" runat="server" />
    Month <asp:DropDownList ID="drp_Month" runat="server" />
    Year <asp:DropDownList ID="drp_Year" runat="server" />
    Verify Mode <asp:DropDownList ID="drp_VerifyMode" runat="server">
        <asp:ListItem Value="1000" Text="All" />
    </asp:DropDownList>
    <telerik:RadButton ID="btn_Go" runat="server" Text="Go" OnClick="btn_Go_OnClick" />
    <telerik:RadGrid ID="Grid_EmployeeDeviceLogs" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true"
        AllowSorting="true" AllowFilteringByColumn="true" PageSize="50"
        OnNeedDataSource="Grid_EmployeeDeviceLogs_NeedDataSource" OnItemCommand="Grid_EmployeeDeviceLogs_OnItemCommand"
        OnDeleteCommand="Grid_EmployeeDeviceLogs_OnDeleteCommand" OnItemCreated="RadGrid_ItemCreated">
        <MasterTableView CommandItemDisplay="Top" DataKeyNames="EmployeeCodeInDevice,SwipeDateTime,BiometricId,AttenndanceMarkingType">
            <CommandItemTemplate>
                <asp:LinkButton ID="btnInitInsert" runat="server" Text="Add Employee Manual Entry" OnClientClick="return ShowEditForm('','','5','',-1);" />
                <asp:LinkButton ID="lnk_Refresh" runat="server" Text="Refresh" CommandName="RebindGrid" />
                <asp:LinkButton ID="lnk_ExportToExcel" runat="server" Text="Export To Excel" CommandName="ExportToExcel" />
            </CommandItemTemplate>
            <PagerTemplate>
                Page size <telerik:RadComboBox ID="PageSizeComboBox" runat="server" AutoPostBack="true" />
            </PagerTemplate>
            <Columns>
                <telerik:GridTemplateColumn UniqueName="EditColumn" AllowFiltering="false">
                    <ItemTemplate><asp:HyperLink ID="EditLink" runat="server" Text="Edit" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn UniqueName="DeviceLogId" DataField="BiometricLogId" Display="false" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="BiometricId" DataField="BiometricId" Display="false" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="AttenndanceMarkingType" DataField="AttenndanceMarkingType" Display="false" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="LogDate" DataField="SwipeDateTime" HeaderText="Log Date" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
                <telerik:GridBoundColumn UniqueName="UserId" DataField="EmployeeCodeInDevice" HeaderText="User Id" />
                <telerik:GridBoundColumn UniqueName="EmployeeCode" DataField="EmployeeCode" HeaderText="Employee Code" />
                <telerik:GridBoundColumn UniqueName="EmployeeName" DataField="EmployeeName" HeaderText="Employee Name" />
                <telerik:GridBoundColumn UniqueName="CompanySName" DataField="Company" HeaderText="Company" />
                <telerik:GridBoundColumn UniqueName="DepartmentSName" DataField="Department" HeaderText="Department" />
                <telerik:GridBoundColumn UniqueName="AttDirection" DataField="PunchAttDirection" HeaderText="Direction" />
                <telerik:GridBoundColumn UniqueName="DeviceSName" DataField="DeviceSName" HeaderText="Device" />
                <telerik:GridBoundColumn UniqueName="SerialNumber" DataField="SerialNumber" HeaderText="Serial Number" />
                <telerik:GridBoundColumn UniqueName="LogRecordLocation" DataField="LogRecordLocation" HeaderText="Location" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="ManagerId" DataField="ManagerId" HeaderText="Supervisor" Display="false" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="IsApproved" DataField="IsApproved" HeaderText="Is Approved" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="IsApprovedGridFormat" DataField="IsApproved" HeaderText="Approved" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="Remarks" DataField="Remarks" HeaderText="Remarks" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="ManagerRemarks" DataField="ManagerRemarks" HeaderText="Manager Remarks" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="ApprovedBy" DataField="ApprovedBy" HeaderText="Approved By" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="LogsApproveDeclineDateTime" DataField="LogsApproveDeclineDateTime" HeaderText="Approved/Declined On" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="IsSuccessAPI" DataField="IsSuccessAPI" HeaderText="API Success" AllowFiltering="false" />
                <telerik:GridBoundColumn UniqueName="APIResponseText" DataField="APIResponseText" HeaderText="API Response" AllowFiltering="false" />
                <telerik:GridButtonColumn UniqueName="DeleteColumn" CommandName="Delete" ButtonType="ImageButton" ImageUrl="~/Images/Delete.gif" Text="Delete" ConfirmText="Delete this entry?" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <telerik:RadWindow ID="AssignEmployeesDeviceLogs" runat="server" Title="Employee Manual Entry" />
    <telerik:RadWindow ID="UserListDialog" runat="server" Title="Users" />
</form>
</body>
</html>
