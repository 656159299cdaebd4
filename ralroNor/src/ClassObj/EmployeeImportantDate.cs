/*
 * Holds one important date entry as two strings, Date and ImportantDate.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeImportantDate
    {
        public string Date { get; set; }
        public string ImportantDate { get; set; }
    }
}
