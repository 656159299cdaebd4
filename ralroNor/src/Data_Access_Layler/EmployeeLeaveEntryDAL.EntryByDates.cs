using System;
using System.Data;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// The leave request a manager's approval mail names by employee, leave type and the from and to dates
        /// (the link carries no entry id): EmployeeLeaveEntryId, IsApproved, LeaveApplicationStatus, AppliedDate,
        /// LeaveSubCategory, BetweenDaysCount and the EmployeeCode of the latest such entry, no row when there is none.
        /// </summary>
        public DataTable GetEmployeeLeaveEntryByDates(int EmployeeId, int LeaveTypeId, DateTime FromDate, DateTime ToDate)
        {
            return eTime_ReturnDataTableWithParameters("select EmployeeLeaveEntryId,IsApproved,LeaveApplicationStatus,AppliedDate,LeaveSubCategory,BetweenDaysCount,EmployeeCode from EmployeeLeaveEntries" +
                " inner join Employees on EmployeeLeaveEntries.EmployeeId=Employees.EmployeeId where EmployeeLeaveEntries.EmployeeId=@p0 and LeaveTypeId=@p1 and LeaveDate>=@p2 and LeaveDate<@p3 and ToDate>=@p4 and ToDate<@p5 order by EmployeeLeaveEntryId desc", "",
                EmployeeId, LeaveTypeId, FromDate.Date, FromDate.Date.AddDays(1), ToDate.Date, ToDate.Date.AddDays(1));
        }
    }
}
