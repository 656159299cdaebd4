using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// Data of an OKR graph: an employee's objectives, the key results of one objective, or the
    /// day-wise progress of one key result (see EmployeeDAL.GetOKRGraphDetails).
    /// </summary>
    public class MyViewModel
    {
        public int EmployeeId { get; set; }
        public int ObjectiveId { get; set; }
        public int KeyResultId { get; set; }
        public string Title { get; set; }
        public List<AchievementWiseModelSeries> Series { get; set; } = new List<AchievementWiseModelSeries>();
    }
}
