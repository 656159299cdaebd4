using System;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class SettingsDAL : DatabaseGlobal
    {
        /// <summary>
        /// Stamps when the employee first opened a broadcast message
        /// (HRMS_EmployeeBroadCastMessage.MessageReadOn); a later opening keeps the first time.
        /// </summary>
        public void MarkBroadCastMessageAsRead(int BroadcastMessageId, int EmployeeId)
        {
            eTime_ExecuteNonQueryWithParameters("UPDATE HRMS_EmployeeBroadCastMessage SET MessageReadOn=@p0 WHERE BroadcastMessageId=@p1 AND EmployeeId=@p2 AND MessageReadOn IS NULL", "",
                DateTime.Now, BroadcastMessageId, EmployeeId);
        }
    }
}
