/*
 * Declares a class with no members of its own.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeIdealTime
    {
    }
}
