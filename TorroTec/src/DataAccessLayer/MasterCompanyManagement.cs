using System;
using System.Data;
using System.Linq;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Reads the payroll master company (the single row of PRoll_MasterCompany).
    /// </summary>
    public class MasterCompanyManagement : DatabaseGlobal
    {
        public MasterCompany GetMasterCompanyDetails()
        {
            DataTable dtMasterCompany = new DataTable();
            try
            {
                OpenConnection();
                dtMasterCompany = SmartOfficePayroll_FillDataTable("select top 1 * from PRoll_MasterCompany order by MasterCompanyId", "");
            }
            finally
            {
                CloseConnection();
            }
            return CommonFunction.ConvertDataTable<MasterCompany>(dtMasterCompany).FirstOrDefault() ?? new MasterCompany();
        }

        /// <summary>
        /// The master company's IsShowHindi setting; false when it is not set.
        /// </summary>
        public bool GetIsShowHindi()
        {
            return SmartOfficePayroll_ExecuteScalarBool("select top 1 IsShowHindi from PRoll_MasterCompany order by MasterCompanyId", "");
        }
    }
}
