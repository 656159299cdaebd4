using TorroTec.Models;
using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Journal voucher (JV) account code and name of each payable item: salary heads,
    /// additional earnings, additional deductions and advances each carry their own JVCode and
    /// JVName. An item without them gives empty texts, so the JV export leaves them blank.
    /// </summary>
    public class JVManagement : DatabaseGlobal
    {
        public JV GetJVDetailsBySalaryHeadId(int SalaryHeadId)
        {
            return GetJVDetails("SELECT JVCode, JVName FROM PRoll_SalaryHeads WHERE SalaryHeadId=@p0", SalaryHeadId);
        }

        public JV GetJVDetailsByAdditionalEarningId(int AdditionalEarningId)
        {
            return GetJVDetails("SELECT JVCode, JVName, IsShowInOtherExpense FROM PRoll_AdditionalEarning WHERE AdditionalEarningId=@p0", AdditionalEarningId);
        }

        public JV GetJVDetailsByAdditionalDeductionId(int AdditionalDeductionId)
        {
            return GetJVDetails("SELECT JVCode, JVName FROM PRoll_AdditionalDeductions WHERE AdditionalDeductionId=@p0", AdditionalDeductionId);
        }

        public JV GetJVDetailsByAdvanceId(int AdvanceId)
        {
            return GetJVDetails("SELECT JVCode, JVName FROM PRoll_Advance WHERE AdvanceId=@p0", AdvanceId);
        }

        JV GetJVDetails(string Query, int Id)
        {
            JV objJV = new JV { JVCode = "", JVName = "", IsShowInOtherExpense = false };
            try
            {
                OpenConnection();
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "", Id);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    objJV.JVCode = Convert.ToString(dr["JVCode"]);
                    objJV.JVName = Convert.ToString(dr["JVName"]);
                    if (dt.Columns.Contains("IsShowInOtherExpense"))
                        objJV.IsShowInOtherExpense = dr["IsShowInOtherExpense"] != DBNull.Value && Convert.ToBoolean(dr["IsShowInOtherExpense"]);
                }
            }
            finally
            {
                CloseConnection();
            }
            return objJV;
        }
    }
}
