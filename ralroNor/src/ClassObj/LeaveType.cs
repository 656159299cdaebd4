/*
 * Holds leave type settings: names, code, gender, availability rules, the monthly limit,
 * loss-of-pay and earned-leave flags, and the minimum encashment balance.
 */
namespace ralroNor.ClassObj
{
    public partial class LeaveType
    {
        public int AvailAfterDaysEmployment { get; set; }
        public string AvailFrom { get; set; }
        public string FullLeaveName { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// IsNegativeBalanceApplicable in the balance-limits part reads and writes this same value,
        /// so setting either one changes both.
        /// </summary>
        public bool IsAllowNegativeBalance { get; set; }
        public bool IsEarnedLeave { get; set; }
        public bool IsLossOfPay { get; set; }
        public double LeaveEncashmentMinBalance { get; set; }
        public string LeaveTypeCode { get; set; }
        public int LeaveTypeId { get; set; }
        public string LeaveTypeName { get; set; }
        public int MaxTakePerMonth { get; set; }
    }
}
