/*
 * Describes one rating band for an attendance year. It holds a MinScore to MaxScore range beside a
 * PerformenceRating label, an increment percentage and a target employee count. The year's begin
 * and end dates are strings, while the scores and the percentage are decimals.
 */
namespace ralroNor.ClassObj
{
    public class Perform_MarkingRating
    {
        public int AttendanceYear { get; set; }
        public string AttendanceYearBeginDate { get; set; }
        public string AttendanceYearEndDate { get; set; }
        public decimal IncrementPercentage { get; set; }
        public int MarkingRatingId { get; set; }
        public decimal MaxScore { get; set; }
        public decimal MinScore { get; set; }
        public string PerformenceRating { get; set; }
        public int TargetEmployeeCount { get; set; }
    }
}
