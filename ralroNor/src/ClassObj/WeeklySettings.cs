/*
 * Week-by-week attendance rules: for each of the first to fifth week it holds a minimum and
 * maximum duration, LOP days and a flag for counting weekly off and holiday work, plus an IsWeekly
 * switch.
 */
namespace ralroNor.ClassObj
{
    public class WeeklySettings
    {
        /// <summary>
        /// Properties are sorted alphabetically, so each week's four fields are not listed in week
        /// order.
        /// </summary>
        public bool FifthWeekConsiderWeeklyOffHolidayWork { get; set; }
        public int FifthWeekLOPDays { get; set; }
        public int FifthWeekMaxDuration { get; set; }
        public int FifthWeekMinDuration { get; set; }
        public bool FirstWeekConsiderWeeklyOffHolidayWork { get; set; }
        public int FirstWeekLOPDays { get; set; }
        public int FirstWeekMaxDuration { get; set; }
        public int FirstWeekMinDuration { get; set; }
        public bool FourthWeekConsiderWeeklyOffHolidayWork { get; set; }
        public int FourthWeekLOPDays { get; set; }
        public int FourthWeekMaxDuration { get; set; }
        public int FourthWeekMinDuration { get; set; }
        /// <summary>
        /// An int switch, unlike the bool per-week flags; its values are not defined here.
        /// </summary>
        public int IsWeekly { get; set; }
        public bool SecondWeekConsiderWeeklyOffHolidayWork { get; set; }
        public int SecondWeekLOPDays { get; set; }
        public int SecondWeekMaxDuration { get; set; }
        public int SecondWeekMinDuration { get; set; }
        public bool ThirdWeekConsiderWeeklyOffHolidayWork { get; set; }
        public int ThirdWeekLOPDays { get; set; }
        public int ThirdWeekMaxDuration { get; set; }
        public int ThirdWeekMinDuration { get; set; }
    }
}
