using System;
using System.Data;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// The leave encashment request a manager's mail names by its id: EmployeeId, LeaveTypeId, LeaveYear,
        /// LeaveEncash and ApplicationStatus, no row when there is none.
        /// </summary>
        public DataTable GetEmployeeLeaveEncashRequest(int EmpLeaveEncashRequestId)
        {
            return eTime_ReturnDataTableWithParameters("select EmpLeaveEncashRequestId,EmployeeId,LeaveTypeId,LeaveYear,LeaveEncash,ApplicationStatus from EmpLeaveEncashRequest where EmpLeaveEncashRequestId=@p0", "", EmpLeaveEncashRequestId);
        }

        /// <summary>
        /// Records the manager's answer on a leave encashment request still applied for: ApplicationStatus becomes
        /// Approved or Declined, with the manager's remarks and the date of the answer. An approved request is what
        /// GetEmployeeLeaveEncashCountByDate adds up.
        /// </summary>
        public string ApproveDeclineEmployeeLeaveEncashRequest(int EmpLeaveEncashRequestId, string ManagerRemarks, bool IsApproved, string ApprovedBy)
        {
            int intRows = eTime_ExecuteNonQueryWithParameters("Update EmpLeaveEncashRequest set ApplicationStatus=@p0,ManagerRemarks=@p1,ApprovedDeclineDate=@p2 where EmpLeaveEncashRequestId=@p3 and ApplicationStatus='Applied'", "",
                IsApproved ? "Approved" : "Declined", ManagerRemarks ?? "", DateTime.Now, EmpLeaveEncashRequestId);
            if (intRows == 0)
            {
                return "Leave Encashment request is not pending.";
            }
            objLoggingManagement.InserLog(" Leave Encashment " + (IsApproved ? "Approved" : "Declined") + " EmpLeaveEncashRequestId=" + EmpLeaveEncashRequestId.ToString(), ApprovedBy, "0");
            return "Entry Updated Successfully.";
        }
    }
}
