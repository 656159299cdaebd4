/*
 * Carries one employee document's details as public fields; the empty constructor lets callers
 * create an instance and fill its fields afterwards.
 */
#region NameSpaces


#endregion NameSpaces

namespace ralroNor.ClassObj
{
    public class EmployeeDocumentApi
    {
        public string EmployeeDocumentId;
        public int EmployeeId;
        public string LastModifiedBy;
        public string UploadedDate;
        public string DocumentTitle;
        public string Extension;
        public string FileName;

        public EmployeeDocumentApi()
        {

        }
    }
}
