/*
 * Bundles a list of GoalSettings with one review form id and the selected employee ids, which are
 * kept as strings.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class ManagerGoalSettings
    {
        public List<GoalSettings> GoalSettingsList { get; set; }
        public int ReviewFormId { get; set; }
        public List<string> SelectedEmployeeIds { get; set; }
    }
}
