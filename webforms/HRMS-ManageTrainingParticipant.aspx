<%@ Page Language="C#" Inherits="HRMS_ManageTrainingParticipant" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Manage Training Participants</title></head>
<body>
<form id="form1" runat="server">
    <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
    <telerik:RadGrid ID="Grid_EmployeeTraining" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="20"
        OnNeedDataSource="Grid_EmployeeTraining_NeedDataSource" OnDeleteCommand="Grid_EmployeeTraining_OnDeleteCommand">
        <MasterTableView DataKeyNames="EmployeeTrainingId">
            <Columns>
                <telerik:GridBoundColumn UniqueName="TrainingId" DataField="EmployeeTrainingId" HeaderText="Id" />
                <telerik:GridBoundColumn DataField="EmployeeCode" HeaderText="Employee Code" />
                <telerik:GridBoundColumn DataField="EmployeeName" HeaderText="Employee Name" />
                <telerik:GridBoundColumn DataField="CourseName" HeaderText="Course" />
                <telerik:GridBoundColumn DataField="Status" HeaderText="Status" />
                <telerik:GridButtonColumn UniqueName="DeleteColumn" CommandName="Delete" ButtonType="ImageButton" ImageUrl="~/Images/Delete.gif" Text="Delete" ConfirmText="Delete this training participant?" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</form>
</body>
</html>
