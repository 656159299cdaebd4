<%@ Page Language="C#" Inherits="Location" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Locations</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadGrid ID="Grid_LocationsName" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="20"
        OnNeedDataSource="Grid_LocationsName_NeedDataSource" OnItemDataBound="Grid_LocationsName_ItemDataBound"
        OnUpdateCommand="Grid_LocationsName_UpdateCommand" OnDeleteCommand="Grid_LocationsName_OnDeleteCommand">
        <MasterTableView DataKeyNames="LocationId,LocationName,LocationCode,eMail,LocationLattitude,LocationLongitude,Radius,IsActive" CommandItemDisplay="Top">
            <Columns>
                <telerik:GridEditCommandColumn UniqueName="EditColumn" ButtonType="ImageButton" EditImageUrl="~/Images/Edit.gif" />
                <telerik:GridBoundColumn UniqueName="LocationId" DataField="LocationId" HeaderText="Id" />
                <telerik:GridBoundColumn DataField="LocationName" HeaderText="Location Name" />
                <telerik:GridBoundColumn DataField="LocationCode" HeaderText="Location Code" />
                <telerik:GridBoundColumn DataField="eMail" HeaderText="E-Mail" />
                <telerik:GridBoundColumn DataField="LocationLattitude" HeaderText="Latitude" />
                <telerik:GridBoundColumn DataField="LocationLongitude" HeaderText="Longitude" />
                <telerik:GridBoundColumn DataField="Radius" HeaderText="Radius" />
                <telerik:GridCheckBoxColumn DataField="IsActive" HeaderText="Active" />
                <telerik:GridButtonColumn UniqueName="DeleteColumn" CommandName="Delete" ButtonType="ImageButton" ImageUrl="~/Images/Delete.gif" Text="Delete" ConfirmText="Delete this location?" />
            </Columns>
            <EditFormSettings>
                <FormTemplate>
                    <table>
                        <tr><td>Location Name</td><td><asp:TextBox ID="txt_LocationName" runat="server" /></td></tr>
                        <tr><td>Location Code</td><td><asp:TextBox ID="txt_LocationCode" runat="server" /></td></tr>
                        <tr><td>E-Mail</td><td><asp:TextBox ID="txt_eMail" runat="server" /></td></tr>
                        <tr><td>Latitude</td><td><asp:TextBox ID="txt_LocationLattitude" runat="server" /></td></tr>
                        <tr><td>Longitude</td><td><asp:TextBox ID="txt_LocationLongitude" runat="server" /></td></tr>
                        <tr><td>Radius</td><td><asp:TextBox ID="txt_Radius" runat="server" /></td></tr>
                        <tr><td></td><td><asp:CheckBox ID="chk_IsActive" runat="server" Text="Active" Checked="true" /></td></tr>
                    </table>
                    <asp:Button ID="btn_Update" runat="server" Text="Save" CommandName="Update" />
                    <asp:Button ID="btn_Cancel" runat="server" Text="Cancel" CommandName="Cancel" CausesValidation="false" />
                </FormTemplate>
            </EditFormSettings>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
