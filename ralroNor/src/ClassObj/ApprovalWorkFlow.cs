/*
 * Describes an approval workflow for a category by its name, type and description. It has flags
 * for company head, department head, primary manager, secondary manager, level-based flow and
 * full-trust flow. Nothing here stops several flags from being set at once.
 */
namespace ralroNor.ClassObj
{
    public class ApprovalWorkFlow
    {
        public int CategoryId { get; set; }
        public bool IsCompanyHead { get; set; }
        public bool IsDepartmentHead { get; set; }
        public bool IsFullTrustFlow { get; set; }
        public bool IsLevelBasedWorkFlow { get; set; }
        public bool IsPrimaryManager { get; set; }
        public bool IsSecondaryManager { get; set; }
        public string WorkFlowDescription { get; set; }
        public string WorkFlowName { get; set; }
        public string WorkFlowType { get; set; }
    }
}
