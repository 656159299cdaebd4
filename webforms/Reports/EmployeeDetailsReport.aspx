<%@ Page Language="C#" Inherits="Reports_EmployeeDetailsReport" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee Details Report</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindow ID="EmployeeDetailDialog" runat="server" Title="Employee Details Report" VisibleOnPageLoad="true">
        <ContentTemplate>
            <fieldset>
                <legend id="legend_EmpDetails" runat="server">Employee Details</legend>
                <asp:CheckBox ID="chk_FilterEmployee" runat="server" Text="Filter Employee" />
                <table>
                    <tr><td><asp:Label ID="lbl_EmployeeCode" runat="server" /></td>
                        <td><asp:TextBox ID="txt_EmployeeCode" runat="server" /> <asp:CheckBox ID="chk_IsExcat" runat="server" Text="Exact" /></td></tr>
                    <tr><td><asp:Label ID="lbl_EmployeeName" runat="server" /></td><td><asp:TextBox ID="txt_EmployeeName" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lbl_EmployeeCategory" runat="server" /></td><td><asp:DropDownList ID="drp_Category" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lbl_EmployeeDesignation" runat="server" /></td><td><asp:DropDownList ID="drp_Designation" runat="server" /></td></tr>
                    <tr><td>Location</td><td><asp:DropDownList ID="drp_Location" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lbl_EmploymentType" runat="server" /></td><td><asp:DropDownList ID="drp_EmploymentType" runat="server" /></td></tr>
                </table>
            </fieldset>
            Status <asp:DropDownList ID="drp_Status" runat="server">
                <asp:ListItem Value="Working" Text="Working" />
                <asp:ListItem Value="Resigned" Text="Resigned" />
            </asp:DropDownList>
            <br />
            <asp:CheckBox ID="chk_IsCustomFilter" runat="server" Text="Custom Filter" />
            Company <telerik:RadComboBox ID="lst_company" runat="server" CheckBoxes="true" />
            Department <telerik:RadComboBox ID="lst_Department" runat="server" CheckBoxes="true" />
            <br />
            <asp:RadioButtonList ID="rbtn_ReportFormat" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="PDF" Text="PDF" Selected="True" />
                <asp:ListItem Value="Excel" Text="Excel" />
            </asp:RadioButtonList>
            <asp:Button ID="btn_Generate" runat="server" Text="Generate" OnClick="btn_Generate_OnClick" />
            <asp:Button ID="btn_GenerateExcel" runat="server" Text="Generate Excel" OnClick="btn_GenerateExcel_OnClick" />
            <asp:Button ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_OnClick" />
            <br />
            <asp:Label ID="lbl_Message" runat="server" />
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
