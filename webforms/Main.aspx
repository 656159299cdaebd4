<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Main</title></head>
<body>
<% if (Session["objSystemUser"] == null) { Response.Redirect("Default.aspx"); } %>
<h2>Main</h2>
<ul>
    <li><a href="location.aspx">Locations</a></li>
    <li><a href="Devices.aspx">Devices</a></li>
    <li><a href="AddEditCategoryDetails.aspx?CategoryId=0">New Attendance Category</a></li>
    <li><a href="employeetransferdetails.aspx">Employee Transfers</a></li>
    <li><a href="EmployeeTransferHistory.aspx">Employee Transfer History</a></li>
    <li><a href="ImportEmployeeLeaveBalance.aspx">Import Employee Leave Balance</a></li>
    <li><a href="ManualParallelDataLogs.aspx">Send Device Logs to the Parallel Database</a></li>
    <li><a href="exportemployeedetails.aspx?ActionName=ExportEmployeeDetails">Export Employee Details (CSV)</a></li>
    <li><a href="exportemployeedetails.aspx?ActionName=ExportEmployeeOtherDetails">Export Employee Other Details (CSV)</a></li>
    <li><a href="Reports/MonthlyAttendanceReport.aspx?ReportType=Basic%20Report&amp;ReportName=Monthly%20Attendance%20Report">Monthly Attendance Report</a></li>
    <li><a href="Reports/WorkCodeReportCount.aspx">Canteen Reports</a></li>
    <li><a href="Reports/EmployeeDetailsReport.aspx?Status=Working&amp;ReportType=Employee%20Details%20Report">Employee Details Report</a></li>
    <li><a href="AssignEmployeeLeaveEntry.aspx">Assign Employee Leave</a></li>
    <li><a href="ImportEmployeeLeaveEntries.aspx">Import Employee Leave Entries</a></li>
    <li><a href="importemployeeshiftmonthwise.aspx">Import Employee Shift (month wise)</a></li>
    <li><a href="PendingApproval.aspx">Pending Approvals</a></li>
    <li><a href="ApplyEmployeeCompOffEntry.aspx">Apply Comp-Off</a></li>
    <li><a href="EmployeeBioDetails.aspx">Employee Bio Details</a></li>
    <li><a href="ESSOptionSettings.aspx">ESS Option Settings</a></li>
    <li><a href="HRMS-ManageTrainingParticipant.aspx">Training Participants</a></li>
    <li><a href="HRMS/EmployeeTimeSheets.aspx">Employee Time Sheets</a></li>
    <li><a href="importemployeedetails.aspx?ActionName=ImportEmployeeDetails">Import Employee Details</a></li>
    <li><a href="importemployeedetails.aspx?ActionName=ImportEmployeeOtherDetails">Import Employee Other Details</a></li>
    <li><a href="editlicensekey.aspx">Licence Key</a></li>
    <li><a href="UpdateCompoffBalance.aspx">Update Comp-Off Balance</a></li>
    <li><a href="seprateemployeecode.aspx">Separate Employee Codes</a></li>
    <li><a href="employeesdevicelogs.aspx">Employee Device Logs</a></li>
</ul>
</body>
</html>
