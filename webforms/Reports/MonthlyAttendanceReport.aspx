<%@ Page Language="C#" Inherits="Reports_MonthlyAttendanceReport" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Monthly Attendance Report</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadProgressManager ID="RadProgressManager1" runat="server" />
    <telerik:RadWindow ID="MonthlyDialog" runat="server" Title="Monthly Attendance Report" VisibleOnPageLoad="true">
        <ContentTemplate>
            <fieldset>
                <legend id="legend_MonthlyDialog" runat="server">Monthly Attendance Report</legend>
                <table>
                    <tr><td>Report</td><td><telerik:RadComboBox ID="drp_ReportType" runat="server">
                        <Items>
                        <telerik:RadComboBoxItem Value="Basic Report" Text="Basic Report" />
                        <telerik:RadComboBoxItem Value="Detailed Report" Text="Detailed Report" />
                        <telerik:RadComboBoxItem Value="Summary Report" Text="Summary Report" />
                        <telerik:RadComboBoxItem Value="Monthly Matrix Report" Text="Monthly Matrix Report" />
                        <telerik:RadComboBoxItem Value="Work Duration Report" Text="Work Duration Report" />
                        <telerik:RadComboBoxItem Value="Period Wise Report" Text="Period Wise Report" />
                        <telerik:RadComboBoxItem Value="Period Wise Detailed Report" Text="Period Wise Detailed Report" />
                        <telerik:RadComboBoxItem Value="Monthly InOut Report" Text="Monthly InOut Report" />
                        <telerik:RadComboBoxItem Value="OT Summary Report" Text="OT Summary Report" />
                        <telerik:RadComboBoxItem Value="Monthly Shift Register" Text="Monthly Shift Register" />
                        <telerik:RadComboBoxItem Value="OT1 OT2 Summary Report" Text="OT1 OT2 Summary Report" />
                        <telerik:RadComboBoxItem Value="Form J Report" Text="Form J Report" />
                        <telerik:RadComboBoxItem Value="Muster Roll Report" Text="Muster Roll Report" />
                        <telerik:RadComboBoxItem Value="CSV Export" Text="CSV Export" />
                        <telerik:RadComboBoxItem Value="Employee Activation Deactivation Status Report" Text="Employee Activation Deactivation Status Report" />
                        <telerik:RadComboBoxItem Value="MonthlyCustomizeReport1Name" Text="MonthlyCustomizeReport1Name" />
                        <telerik:RadComboBoxItem Value="MonthlyCustomizeReport2Name" Text="MonthlyCustomizeReport2Name" />
                        <telerik:RadComboBoxItem Value="MonthlyCustomizeReport3Name" Text="MonthlyCustomizeReport3Name" />
                        <telerik:RadComboBoxItem Value="MonthlyCustomizeReport4Name" Text="MonthlyCustomizeReport4Name" />
                        <telerik:RadComboBoxItem Value="MonthlyCustomizeReport5Name" Text="MonthlyCustomizeReport5Name" />
                        </Items>
                    </telerik:RadComboBox></td></tr>
                    <tr><td>From Date</td><td><telerik:RadDatePicker ID="dtp_FromDate" runat="server" /></td></tr>
                    <tr><td>To Date</td><td><telerik:RadDatePicker ID="dtp_ToDate" runat="server" /></td></tr>
                </table>
                <asp:CheckBox ID="chk_FilterEmployee" runat="server" Text="Filter Employee" />
                <table>
                    <tr><td><asp:Label ID="lbl_EmployeeCode" runat="server" /></td>
                        <td><asp:TextBox ID="txt_EmployeeCode" runat="server" /> <asp:CheckBox ID="chk_IsExcat" runat="server" Text="Exact" /></td></tr>
                    <tr><td><asp:Label ID="lbl_EmployeeName" runat="server" /></td><td><asp:TextBox ID="txt_EmployeeName" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lbl_EmployeeCategory" runat="server" /></td><td><asp:DropDownList ID="drp_Category" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lbl_EmployeeDesignation" runat="server" /></td><td><asp:DropDownList ID="drp_Designation" runat="server" /></td></tr>
                    <tr><td>Location</td><td><asp:DropDownList ID="drp_Location" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lbl_EmploymentType" runat="server" /></td><td><telerik:RadComboBox ID="drp_EmploymentType" runat="server" CheckBoxes="true" /></td></tr>
                </table>
                <asp:CheckBox ID="chk_CustomFilter" runat="server" Text="Custom Filter" />
                <table>
                    <tr><td>Company</td><td><telerik:RadComboBox ID="lst_company" runat="server" CheckBoxes="true" /></td></tr>
                    <tr><td>Department</td><td><telerik:RadComboBox ID="lst_Department" runat="server" CheckBoxes="true" /></td></tr>
                    <tr><td>Zone</td><td><telerik:RadComboBox ID="lst_Zone" runat="server" CheckBoxes="true" /></td></tr>
                </table>
                <asp:LinkButton ID="lnk_SelectMultipleEmployee" runat="server" Text="Select Multiple Employees" OnClick="lnk_SelectMultipleEmployee_OnClick" />
            </fieldset>
            <table>
                <tr><td>Group By</td><td><asp:DropDownList ID="drp_GroupBy" runat="server" /></td></tr>
                <tr><td>Sort By</td><td><asp:DropDownList ID="drp_SortBy" runat="server">
                    <asp:ListItem Value="Employee Code" Text="Employee Code" />
                    <asp:ListItem Value="Employee Name" Text="Employee Name" />
                </asp:DropDownList></td></tr>
                <tr><td>Code prefix (CSV Export)</td><td><asp:TextBox ID="txt_Prefix" runat="server" MaxLength="1" Width="30px" />
                    padded to <asp:DropDownList ID="drp_Prefix" runat="server">
                        <asp:ListItem Value="4" Text="4" /><asp:ListItem Value="5" Text="5" /><asp:ListItem Value="6" Text="6" Selected="True" />
                        <asp:ListItem Value="7" Text="7" /><asp:ListItem Value="8" Text="8" /><asp:ListItem Value="9" Text="9" /><asp:ListItem Value="10" Text="10" />
                    </asp:DropDownList> characters</td></tr>
            </table>
            <asp:CheckBox ID="chk_IsRecalculateAttendance" runat="server" Text="Recalculate attendance before the report" />
            <asp:RadioButtonList ID="rbtn_ReportFormat" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="PDF" Text="PDF" Selected="True" />
                <asp:ListItem Value="Excel" Text="Excel" />
            </asp:RadioButtonList>
            <asp:Button ID="btn_Generate" runat="server" Text="Generate" OnClick="btn_Generate_OnClick" />
            <asp:Button ID="btn_Close" runat="server" Text="Close" OnClick="btn_Close_OnClick" />
            <br />
            <asp:Label ID="lbl_Message" runat="server" />
            <telerik:RadProgressArea ID="RadProgressArea1" runat="server" />
        </ContentTemplate>
    </telerik:RadWindow>
</form>
</body>
</html>
