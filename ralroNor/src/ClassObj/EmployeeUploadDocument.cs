/*
 * Declares an empty class; it has no members to hold data.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeUploadDocument
    {
    }
}
