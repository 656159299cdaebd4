namespace ralroNor.ClassObj
{
    public partial class LeaveType
    {
        /// <summary>Most days of this leave type an employee may take in one leave year; 0 means no limit.</summary>
        public int MaxAllowInstYear { get; set; }

        /// <summary>Whether the leave may be taken with a negative balance (the IsAllowNegativeBalance setting).</summary>
        public bool IsNegativeBalanceApplicable
        {
            get { return IsAllowNegativeBalance; }
            set { IsAllowNegativeBalance = value; }
        }
    }
}
