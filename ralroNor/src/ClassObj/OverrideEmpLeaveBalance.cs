/*
 * Holds one leave-balance override. Apart from the int OveEmpLeavesBalanceId, every value is a
 * string, including the employee id, the leave type id and the balance.
 */
namespace ralroNor.ClassObj
{
    public class OverrideEmpLeaveBalance
    {
        public string CreditedCycle { get; set; }
        public string EmployeeId { get; set; }
        public string LeaveBalance { get; set; }
        public string LeaveTypeId { get; set; }
        public int OveEmpLeavesBalanceId { get; set; }
        public string Remarks { get; set; }
    }
}
