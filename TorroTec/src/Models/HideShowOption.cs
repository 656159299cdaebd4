/*
 * A set of on/off switches, each false by default, for showing earnings, deductions, arrears,
 * increment, revision history, HRA and defaulted heads.
 */
namespace TorroTec.Models
{
    public class HideShowOption
    {
        public bool AdditionalEarning { get; set; }
        public bool AdditionalDeduction { get; set; }
        public bool ArrearBreakups { get; set; }
        public bool Increment { get; set; }
        public bool SalaryRevisionHistory { get; set; }
        public bool HRABreakups { get; set; }
        public bool AllDefaultedHeads { get; set; }
    }
}
