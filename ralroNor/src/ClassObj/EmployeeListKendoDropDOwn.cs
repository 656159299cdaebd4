/*
 * Holds one drop-down entry as two text properties, an email address and a name.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeListKendoDropDown
    {
        public string eMail { get; set; }

        public  string  Name { get; set; }
    }
}
