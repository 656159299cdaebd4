/*
 * Holds a payroll period's begin and end dates as strings.
 */
namespace ralroNor.ClassObj
{
    public class AttMonth
    {
        public string PayrollBeginDate { get; set; }
        public string PayrollEndDate { get; set; }
    }
}
