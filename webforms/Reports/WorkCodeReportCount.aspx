<%@ Page Language="C#" Inherits="Reports_WorkCodeReportCount" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Canteen Reports</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindow ID="LogRecordDialog" runat="server" Title="Canteen Reports" VisibleOnPageLoad="true">
        <ContentTemplate>
            <table>
                <tr><td>From Date</td><td><telerik:RadDatePicker ID="dtp_FromDate" runat="server" /></td></tr>
                <tr><td>To Date</td><td><telerik:RadDatePicker ID="dtp_ToDate" runat="server" /></td></tr>
            </table>
            <fieldset>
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
                <asp:CheckBox ID="chk_IsCustomFilter" runat="server" Text="Custom Filter" />
                Company <telerik:RadComboBox ID="lst_company" runat="server" CheckBoxes="true" />
                Department <telerik:RadComboBox ID="lst_Department" runat="server" CheckBoxes="true" />
            </fieldset>
            Group By <asp:DropDownList ID="drp_GroupBy" runat="server" />
            <br />
            <asp:Button ID="btn_Generate" runat="server" Text="Canteen Report" OnClick="btn_Generate_Click" />
            <asp:Button ID="btn_CanteenTiming" runat="server" Text="Timing Wise Count" OnClick="btn_CanteenTiming_Click" />
            <asp:Button ID="btn_CanteenMonthlyTiming" runat="server" Text="Timing Wise Monthly Count" OnClick="btn_CanteenMonthlyTiming_Click" />
            <asp:Button ID="btn_CanteenCompanyWiseMonthly" runat="server" Text="Company Wise Monthly" OnClick="btn_CanteenCompanyWiseMonthly_Click" />
            <asp:Button ID="btn_CanteenGroupReport" runat="server" Text="Device Group Wise" OnClick="btn_CanteenGroupReport_Click" />
            <asp:Button ID="btn_CanteenGroupReport_Monthly" runat="server" Text="Device Group Wise Monthly" OnClick="btn_CanteenGroupReport_Monthly_Click" />
            <asp:Button ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_Click" />
            <br />
            <asp:Label ID="lbl_Message" runat="server" />
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
