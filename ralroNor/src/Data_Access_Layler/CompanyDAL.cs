using System;
using System.Data;
using System.Linq;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Reads the company (branch) master, Companies.
    /// </summary>
    public class CompanyDAL : DatabaseGlobal
    {
        /// <summary>
        /// An unknown id gives an empty Company.
        /// </summary>
        public ClassObj.Company GetCompanyDetails(long CompanyId)
        {
            DataTable dtCompany = eTime_ReturnDataTableWithParameters("SELECT * FROM Companies WHERE CompanyId=@p0", "", CompanyId);
            return CommonFunction.ConvertDataTable<ClassObj.Company>(dtCompany).FirstOrDefault() ?? new ClassObj.Company();
        }

        public string getCompanySNameByCompanyId(string CompanyId)
        {
            long lngCompanyId;
            if (!long.TryParse(CompanyId, out lngCompanyId))
            {
                return "";
            }
            return eTime_ExecuteScalarStrWithParameters("SELECT CompanySName FROM Companies WHERE CompanyId=@p0", "", lngCompanyId);
        }

        /// <summary>
        /// Id of the active company with this short name, 0 when there is none.
        /// </summary>
        public int getcompanyIdByCompanySName(string CompanySName)
        {
            return eTime_ExecuteScalarIntWithParameters("SELECT CompanyId FROM Companies WHERE RecordStatus=1 AND CompanySName=@p0", "", (CompanySName ?? "").Trim());
        }
    }
}
