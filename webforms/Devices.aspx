<%@ Page Language="C#" Inherits="Devices" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Devices</title>
<script type="text/javascript">
    // Opens the device's edit page.
    function ShowEditForm(id, rowIndex) {
        window.open('AddEditDevice.aspx?DeviceId=' + id, '_blank');
        return false;
    }
</script>
</head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <asp:HiddenField ID="hdn_AllDevicesSerialNumber" runat="server" />
    <asp:HiddenField ID="hdn_ActionName" runat="server" />
    <asp:Button ID="HiddenButton" runat="server" Style="display:none" OnClick="HiddenButton_Click" />
    <script type="text/javascript">
        // RadConfirm's answer on deleting a device that has logs: yes posts HiddenButton (delete with the logs).
        function DeleteDeviceWithLogs(arg) {
            if (arg) document.getElementById('<%= HiddenButton.ClientID %>').click();
        }
    </script>
    <telerik:RadMenu ID="RadMenu1" runat="server" OnItemClick="RadMenu1_ItemClick">
        <Items>
            <telerik:RadMenuItem Text="Device Commands">
                <Items>
                <telerik:RadMenuItem Text="Reboot  Device" />
                <telerik:RadMenuItem Text="Set EncryptionKey" />
                <telerik:RadMenuItem Text="Set Offline Enable" />
                <telerik:RadMenuItem Text="Get All Users" />
                <telerik:RadMenuItem Text="Get Users" />
                <telerik:RadMenuItem Text="Get All LogRecords" />
                <telerik:RadMenuItem Text="Sync Time with Server" />
                <telerik:RadMenuItem Text="Unlock Door" />
                <telerik:RadMenuItem Text="GET All Operation Log" />
                <telerik:RadMenuItem Text="Clear Admin Privilege" />
                <telerik:RadMenuItem Text="CLEAR Att LOG" />
                <telerik:RadMenuItem Text="Change GateWay" />
                <telerik:RadMenuItem Text="Change IpAddress" />
                <telerik:RadMenuItem Text="Change SubNetMask" />
                <telerik:RadMenuItem Text="Change WebServerIP" />
                <telerik:RadMenuItem Text="Change WebServerPort" />
                </Items>
            </telerik:RadMenuItem>
        </Items>
    </telerik:RadMenu>
    Devices (serial numbers, one per line; empty = the selected rows):<br />
    <asp:TextBox ID="txt_SelectDevices" runat="server" TextMode="MultiLine" Rows="3" />
    <asp:Button ID="btn_DevicePushDetails" runat="server" Text="Push Upload Settings" OnClick="btn_DevicePushDetails_OnClick" />
    <telerik:RadGrid ID="Grid_Device" runat="server" AutoGenerateColumns="false" AllowMultiRowSelection="true" AllowPaging="true" AllowSorting="true" PageSize="20"
        OnNeedDataSource="Grid_Device_NeedDataSource" OnItemCreated="Grid_Device_ItemCreated" OnDeleteCommand="Grid_Device_OnDeleteCommand" OnItemCommand="Grid_Device_OnItemCommand">
        <MasterTableView DataKeyNames="DeviceId,SerialNumber,DeviceModel,DeviceSeries" CommandItemDisplay="Top">
            <CommandItemSettings ShowAddNewRecordButton="false" ShowExportToExcelButton="true" />
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="SelectColumn" />
                <telerik:GridTemplateColumn UniqueName="EditColumn" HeaderText="Edit">
                    <ItemTemplate><asp:HyperLink ID="EditLink" runat="server" Text="Edit" /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn UniqueName="DeviceId" DataField="DeviceId" HeaderText="Id" />
                <telerik:GridBoundColumn UniqueName="DeviceSName" DataField="DeviceSName" HeaderText="Device" />
                <telerik:GridBoundColumn UniqueName="SerialNumber" DataField="SerialNumber" HeaderText="Serial Number" />
                <telerik:GridBoundColumn DataField="DeviceManufacturer" HeaderText="Type" />
                <telerik:GridBoundColumn DataField="DeviceDirection" HeaderText="Direction" />
                <telerik:GridBoundColumn DataField="IpAddress" HeaderText="IP Address" />
                <telerik:GridBoundColumn DataField="CompanySName" HeaderText="Company" />
                <telerik:GridBoundColumn DataField="DeviceGroupName" HeaderText="Device Group" />
                <telerik:GridBoundColumn DataField="LocationCode" HeaderText="Location" />
                <telerik:GridBoundColumn DataField="UserCount" HeaderText="Users" />
                <telerik:GridBoundColumn DataField="LastPing" HeaderText="Last Ping" />
                <telerik:GridTemplateColumn UniqueName="Status" HeaderText="Status">
                    <ItemTemplate><%# DeviceStatus(Convert.ToString(Eval("LastPing")), Convert.ToString(Eval("TimeOut")), Convert.ToString(Eval("IsBListed"))) %></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridHyperLinkColumn UniqueName="ViewUsersInDevice" Text="Users" HeaderText="Users in Device" />
                <telerik:GridButtonColumn UniqueName="DeleteColumn" CommandName="Delete" ButtonType="ImageButton" ImageUrl="~/Images/Delete.gif" Text="Delete" ConfirmText="Delete this device?" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>

    <telerik:RadWindow ID="Wnd_DeviceSetOption" runat="server" Title="Device Option">
        <ContentTemplate>
            Value <asp:TextBox ID="txt_Value" runat="server" />
            <asp:Button ID="btn_ChangeValue" runat="server" Text="Send" OnClick="btn_ChangeValue_OnClick" />
        </ContentTemplate>
    </telerik:RadWindow>

    <telerik:RadWindow ID="DevicePushDialog" runat="server" Title="Push Upload Settings">
        <ContentTemplate>
            <fieldset><legend>Upload (TransFlag)</legend>
                <asp:CheckBox ID="chk_AttLog" runat="server" Text="AttLog" />
                <asp:CheckBox ID="chk_OpLog" runat="server" Text="OpLog" />
                <asp:CheckBox ID="chk_AttPhoto" runat="server" Text="AttPhoto" />
                <asp:CheckBox ID="chk_EnrollUser" runat="server" Text="EnrollUser" />
                <asp:CheckBox ID="chk_ChgUser" runat="server" Text="ChgUser" />
                <asp:CheckBox ID="chk_EnrollFP" runat="server" Text="EnrollFP" />
                <asp:CheckBox ID="chk_ChgFP" runat="server" Text="ChgFP" />
                <asp:CheckBox ID="chk_FPImag" runat="server" Text="FPImag" />
                <asp:CheckBox ID="chk_FACE" runat="server" Text="FACE" />
                <asp:CheckBox ID="chk_UserPic" runat="server" Text="UserPic" />
            </fieldset>
            <asp:CheckBox ID="chk_IsRealTime" runat="server" Text="Real time" />
            <table>
                <tr><td>TransTimes</td><td><asp:TextBox ID="txt_TransTimes" runat="server" /></td></tr>
                <tr><td>TimeZone</td><td><asp:TextBox ID="txt_TimeZone" runat="server" /></td></tr>
                <tr><td>TransInterval</td><td><asp:TextBox ID="txt_TransInterval" runat="server" /></td></tr>
            </table>
            <asp:Button ID="btn_Save" runat="server" Text="Save" OnClick="btn_Save_OnClick" />
            <asp:Button ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_OnClick" />
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
