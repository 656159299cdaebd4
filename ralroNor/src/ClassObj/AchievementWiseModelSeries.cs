namespace ralroNor.ClassObj
{
    /// <summary>
    /// One category of an OKR chart (a key result, an objective or a day): the target, what is
    /// achieved and the achievement in percent of the target.
    /// </summary>
    public class AchievementWiseModelSeries
    {
        public string Name { get; set; }
        public decimal TargetValue { get; set; }
        public decimal AchievedValue { get; set; }
        public decimal AchievedPercentage { get; set; }
    }
}
