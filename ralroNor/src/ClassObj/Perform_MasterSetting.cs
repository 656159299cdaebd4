/*
 * Holds review settings: cycle months for the annual, semi-annual, quarterly and monthly cycles as
 * strings, and four int reminder counts, before and after for employees and for managers. It also
 * holds two boolean switches, IsAnonymousDirePeerEmployee and IsAssignGoalByManager.
 */
namespace ralroNor.ClassObj
{
    public class Perform_MasterSetting
    {
        public string AnnualCycleMonth { get; set; }
        public bool IsAnonymousDirePeerEmployee { get; set; }
        public bool IsAssignGoalByManager { get; set; }
        public string MonthlyCycleMonth { get; set; }
        public string QuartelyCycleMonth { get; set; }
        public int RemindAfterEmployee { get; set; }
        public int RemindAfterManager { get; set; }
        public int RemindBeforeEmployee { get; set; }
        public int RemindBeforeManager { get; set; }
        public string SemiAnnualCycleMonth { get; set; }
    }
}
