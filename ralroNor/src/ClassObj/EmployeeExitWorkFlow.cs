/*
 * Holds one employee's exit details: last working day as text, who submitted the resignation, exit
 * policy and reporting manager ids.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class EmployeeExitWorkFlow
    {
        public string EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        public string LastWorkingDay { get; set; }
        /// <summary>
        /// Not initialised, so it stays null until a caller assigns a list.
        /// </summary>
        public List<string> ReportingManagerIdsList { get; set; }
        public string ResignationSubmittedBy { get; set; }
        public int ExitPolicyId { get; set; }
        // The open (not withdrawn) resignation, 0 when there is none.
        public int EmployeeExitWorkFlowId { get; set; }
    }
}
