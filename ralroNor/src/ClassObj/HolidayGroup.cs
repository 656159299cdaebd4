/*
 * Holds a holiday group's code, name and description, with no id field.
 */
namespace ralroNor.ClassObj
{
    public class HolidayGroup
    {
        public string Description { get; set; }
        public string HolidayGroupCode { get; set; }
        public string HolidayGroupName { get; set; }
    }
}
