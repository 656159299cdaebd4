namespace ralroNor.ClassObj
{
    public class EmployeeDocumentTemplate
    {
    }
}
