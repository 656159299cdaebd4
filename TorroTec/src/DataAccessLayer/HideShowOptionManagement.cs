/*
 * Loads and saves the on/off options held in proll_HideShowOption. Reading copies the first row
 * into a HideShowOption, and saving writes all seven flags back in one UPDATE.
 */
using System;
using System.Linq;
using TorroTec.Models;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    public class HideShowOptionManagement : DatabaseGlobal
    {
        /// <summary>
        /// Any failure, including a NULL in any column other than AllDefaultedHeads, is swallowed.
        /// The caller then receives the object as filled up to that point rather than an exception.
        /// </summary>
        public HideShowOption GetHideShowOptionDetails()
        {
            HideShowOption objHideShowOption = new HideShowOption();
            try
            {
                string Sql = "select * from proll_HideShowOption";
                DataTable dt = SmartOfficePayroll_ReturnDataTable(Sql);
                if (dt.Rows.Count > 0)
                {
                        objHideShowOption.AdditionalEarning = Convert.ToBoolean(dt.Rows[0]["AdditionalEarning"]);
                        objHideShowOption.AdditionalDeduction = Convert.ToBoolean(dt.Rows[0]["AdditionalDeduction"]);
                        objHideShowOption.ArrearBreakups = Convert.ToBoolean(dt.Rows[0]["ArrearBreakups"]);
                        objHideShowOption.Increment = Convert.ToBoolean(dt.Rows[0]["Increment"]);
                        objHideShowOption.SalaryRevisionHistory = Convert.ToBoolean(dt.Rows[0]["SalaryRevisionHistory"]);
                        objHideShowOption.HRABreakups = Convert.ToBoolean(dt.Rows[0]["HRABreakups"]);
                        // Only this column tolerates NULL, reading it as false.
                        objHideShowOption.AllDefaultedHeads = dt.Rows[0]["AllDefaultedHeads"] == DBNull.Value? false: Convert.ToBoolean(dt.Rows[0]["AllDefaultedHeads"]);

                }
                dt.Dispose();
            }
            catch (Exception)
            {

            }
            return objHideShowOption;
        }
       

        public void SaveHideShowOptionDetails(HideShowOption objHideShowOption)
        {
            // bool.ToString writes True or False into the SQL text. With no WHERE clause, every
            // row of the table receives the same values.
            string Query = "Update Proll_HideShowOption set AdditionalEarning=" + objHideShowOption.AdditionalEarning.ToString() + ", AdditionalDeduction=" + objHideShowOption.AdditionalDeduction.ToString() 
                + ",ArrearBreakups=" + objHideShowOption.ArrearBreakups.ToString() + ", Increment=" + objHideShowOption.Increment.ToString() 
                + ",SalaryRevisionHistory=" + objHideShowOption.SalaryRevisionHistory.ToString() + ", HRABreakups=" + objHideShowOption.HRABreakups.ToString()+",AllDefaultedHeads="+objHideShowOption.AllDefaultedHeads.ToString();
            SmartOfficePayroll_ExecuteNonQuery(Query);
        }
    }
}
