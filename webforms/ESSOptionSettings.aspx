<%@ Page Language="C#" Inherits="ESSOptionSettings" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>ESS Option Settings</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadGrid ID="dg_CustomHeaderText" runat="server" AutoGenerateColumns="false"
        OnNeedDataSource="dg_CustomHeaderText_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound">
        <MasterTableView DataKeyNames="ScreenName">
            <Columns>
                <telerik:GridBoundColumn UniqueName="ScreenName" DataField="ScreenName" HeaderText="Screen Name" />
                <telerik:GridCheckBoxColumn UniqueName="IsVisible" DataField="IsVisible" HeaderText="Visible" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <asp:Button ID="btn_Save" runat="server" Text="Save" OnClick="btn_Save_OnClick" />
</form>
</body>
</html>
