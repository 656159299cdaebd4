using System;
using System.Data;
using System.Linq;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Reads the department master, Departments (DepartmentDAL holds the add, edit and delete).
    /// </summary>
    public class DepartmentManagement : DatabaseGlobal
    {
        /// <summary>
        /// An unknown id gives an empty Department.
        /// </summary>
        public ClassObj.Department GetDepartmentDetails(long DepartmentId)
        {
            DataTable dtDepartment = eTime_ReturnDataTableWithParameters("SELECT * FROM Departments WHERE DepartmentId=@p0", "", DepartmentId);
            return CommonFunction.ConvertDataTable<ClassObj.Department>(dtDepartment).FirstOrDefault() ?? new ClassObj.Department();
        }

        public string getDepartmentSNameByDepartmentId(string DepartmentId)
        {
            long lngDepartmentId;
            if (!long.TryParse(DepartmentId, out lngDepartmentId))
            {
                return "";
            }
            return eTime_ExecuteScalarStrWithParameters("SELECT DepartmentSName FROM Departments WHERE DepartmentId=@p0", "", lngDepartmentId);
        }
    }
}
