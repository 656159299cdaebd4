/*
 * Holds the days to exclude from SMS as one string, with an int flag for each punch or attendance
 * kind.
 */
namespace ralroNor.ClassObj
{
    public class ExcludeSMSDays
    {
        public string ExcludeDays { get; set; }
        public int IsAbsent { get; set; }
        public int IsAllInOut { get; set; }
        public int IsFirstIn { get; set; }
        public int IsLastOut { get; set; }
        public int IsNoPunch { get; set; }
        public int IsPresent { get; set; }
    }
}
