using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        /// <summary>
        /// True when one of a report's employee filters (code, name, category, designation, location,
        /// employment type) holds characters or words used for script or SQL injection.
        /// </summary>
        public bool IsSpecialCharacterExists_Reports(string EmployeeCode, string EmployeeName, string CategoryId, string DesignationId, string LocationId, string EmploymentTypeId)
        {
            string[] arrFilters = { EmployeeCode, EmployeeName, CategoryId, DesignationId, LocationId, EmploymentTypeId };
            foreach (string strFilter in arrFilters)
            {
                if (CommonFunction.IsContainsSpecialCharacter((strFilter ?? "").ToLower()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
