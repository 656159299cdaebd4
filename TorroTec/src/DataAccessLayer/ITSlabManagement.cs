/*
 * Reads and writes rows of PRoll_ITSlab, where each row is a tax slab bounded by income amounts,
 * gender and age, with a deduction percentage. Each method opens the connection inherited from
 * DatabaseGlobal and builds one SQL string by concatenation. It runs that string through a
 * SmartOfficePayroll_ helper and closes the connection in a finally block, so a failing query
 * still releases it. The effective date is stored as the financial year returned by
 * CommonFunction.GetFinancialYearByPayrollMonth. Adding or updating first runs a duplicate check
 * on six key columns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public class ITSlabManagement : DatabaseGlobal
    {


        #region "ITSlab"


        /// <summary>
        /// Inserts one slab after a duplicate check, with both statements on the connection opened
        /// here; if the check throws, nothing is inserted.
        /// </summary>
        public void AddITSlab(ITSlab objITSlab)
        {

            try
            {
                OpenConnection();


               // The duplicate key is the financial year, both amount bounds, gender and both
               // ages. DeductionPercentage is left out, so two slabs that differ only in
               // percentage count as duplicates. A null gender becomes empty text, and single
               // quotes are doubled so the literal stays closed.
               string sSql1 = " select 1 from PRoll_ITSlab where EffectiveFromFinancialYear='"+ CommonFunction.GetFinancialYearByPayrollMonth(objITSlab.EffectiveFrom).ToString() + "' and Amount_Minium='"+ objITSlab.Amount_Minium.ToString() +"' and Amount_Maxium='"+ objITSlab.Amount_Maxium.ToString() +"' and Gender='"+ (objITSlab.Gender ?? "").Replace("'", "''") +"' and MinAge='"+ objITSlab.MinAge.ToString() +"' and MaxAge='"+ objITSlab.MaxAge.ToString() +"'";

                 int  iRet = SmartOfficePayroll_ExecuteScalarInt(sSql1);

                  // Only a positive result stops the insert. The exception leaves through the
                  // finally block, which still closes the connection.
                  if (iRet > 0)
                  {
                      throw new Exception("Duplicate Tax slab cannot be created., 18, 0");
                  }


                // The financial year is computed again from EffectiveFrom, so the new row carries
                // the same year the duplicate check compared against.
                string sSql = "INSERT INTO PRoll_ITSlab " +
                    " (EffectiveFromFinancialYear, Amount_Minium, Amount_Maxium, DeductionPercentage, Gender, MinAge, MaxAge) " +
                    " Values " +
                    " ('" +CommonFunction.GetFinancialYearByPayrollMonth(objITSlab.EffectiveFrom).ToString() + "', '" + objITSlab.Amount_Minium.ToString() + "', '" +  objITSlab.Amount_Maxium.ToString() + "', '" +
                      objITSlab.DeductionPercentage.ToString() + "', '" +  (objITSlab.Gender ?? "").Replace("'", "''") + "', '" +  objITSlab.MinAge.ToString() +
                      "', '" +  objITSlab.MaxAge.ToString() + "' )  ";
               
                SmartOfficePayroll_ExecuteNonQuery(sSql);


            }
           
            finally
            {
                CloseConnection();
            }


        }

        /// <summary>
        /// Rewrites every column of the row whose ITSlabId matches the object's id. If no row has
        /// that id, the UPDATE matches nothing.
        /// </summary>
        public void UpdateITSlab(ITSlab objITSlab)
        {

            try
            {
                OpenConnection();

                 // This is the same key test as in AddITSlab plus ITSlabId<> the slab's own id.
                 // Without that clause, saving a slab whose key is unchanged would find its own
                 // row and throw.
                 string sSql1 = " select 1 from PRoll_ITSlab where EffectiveFromFinancialYear='"+ CommonFunction.GetFinancialYearByPayrollMonth(objITSlab.EffectiveFrom).ToString() + "' and Amount_Minium='"+ objITSlab.Amount_Minium.ToString() +"' and Amount_Maxium='"+ objITSlab.Amount_Maxium.ToString() +"' and Gender='"+ (objITSlab.Gender ?? "").Replace("'", "''") +"' and MinAge='"+ objITSlab.MinAge.ToString() +"' and MaxAge='"+ objITSlab.MaxAge.ToString() +"' and ITSlabId<>'"+ objITSlab.ITSlabId.ToString() +"'";

                 int  iRet = SmartOfficePayroll_ExecuteScalarInt(sSql1);

                  if (iRet > 0)
                  {
                      throw new Exception("Duplicate Tax slab cannot be created., 18, 0");
                  }

                string sSql = "UPDATE PRoll_ITSlab SET EffectiveFromFinancialYear = '" + CommonFunction.GetFinancialYearByPayrollMonth(objITSlab.EffectiveFrom).ToString() + "', Amount_Minium = '" + objITSlab.Amount_Minium.ToString() +
                    "',Amount_Maxium = '" + objITSlab.Amount_Maxium.ToString() + "', DeductionPercentage = '" + objITSlab.DeductionPercentage.ToString() +
                    "', Gender =  '" + (objITSlab.Gender ?? "").Replace("'", "''") + "', MinAge = '" + objITSlab.MinAge.ToString() +
                    "', MaxAge = '" + objITSlab.MaxAge.ToString() + "' WHERE  ITSlabId =  " + objITSlab.ITSlabId.ToString();
                  

                SmartOfficePayroll_ExecuteNonQuery(sSql);


            }
            finally
            {
                CloseConnection();
            }


        }

        /// <summary>
        /// Returns the slab with the given id. When no row matches, it returns an object whose
        /// ITSlabId is still 0, which callers can test for absence.
        /// </summary>
        public ITSlab GetITSlabDetails(int ITSlabId)
        {
            DataSet ds = new DataSet();
            ITSlab objITSlab = new ITSlab { ITSlabId = 0 };
            try
            {
                OpenConnection();
                string sSql = " SELECT * FROM  PRoll_ITSlab WHERE ITSlabId = " + ITSlabId.ToString();

                SmartOfficePayroll_FillDataset(sSql, "", ds);

                if (ds.Tables[0].Rows.Count > 0)
                {

                    // Convert.ToInt16 throws OverflowException for an id or age above 32767. Any
                    // Convert call on a DBNull column throws InvalidCastException.
                    objITSlab.ITSlabId = Convert.ToInt16(ds.Tables[0].Rows[0]["ITSlabId"]);
                    // The stored financial year, not the date that was saved, is turned back into
                    // a DateTime by CommonFunction. EffectiveFrom therefore reads back as whatever
                    // date that helper gives for the year.
                    objITSlab.EffectiveFrom = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(Convert.ToInt32(ds.Tables[0].Rows[0]["EffectiveFromFinancialYear"]));
                    objITSlab.Amount_Minium = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount_Minium"]);
                    objITSlab.Amount_Maxium = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount_Maxium"]);
                    objITSlab.DeductionPercentage = Convert.ToDecimal(ds.Tables[0].Rows[0]["DeductionPercentage"]);
                    objITSlab.Gender = Convert.ToString(ds.Tables[0].Rows[0]["Gender"]);
                    objITSlab.MinAge = Convert.ToInt16(ds.Tables[0].Rows[0]["MinAge"]);
                    objITSlab.MaxAge = Convert.ToInt16(ds.Tables[0].Rows[0]["MaxAge"]);


                }
              

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objITSlab;
        }

        /// <summary>
        /// Returns every slab; the query neither filters nor sorts, and
        /// CommonFunction.ConvertDataTable maps the rows to objects.
        /// </summary>
        public List<ITSlab> GetITSlabs()
        {
            DataSet ds = new DataSet();
            List<ITSlab> objITSlabs = new List<ITSlab>();
            try
            {
                OpenConnection();
                string sSql = " SELECT * FROM  PRoll_ITSlab";
                SmartOfficePayroll_FillDataset(sSql, "", ds);
                objITSlabs = CommonFunction.ConvertDataTable<ITSlab>(ds.Tables[0]);

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objITSlabs;
        }

        /// <summary>
        /// Runs the same query as GetITSlabs but returns the raw first table, whose columns are
        /// those of PRoll_ITSlab.
        /// </summary>
        public DataTable GetITSlabsDataTable()
        {
            DataSet ds = new DataSet();
            List<ITSlab> objITSlabs = new List<ITSlab>();
            try
            {
                OpenConnection();
                string sSql = " SELECT * FROM  PRoll_ITSlab";
                SmartOfficePayroll_FillDataset(sSql, "", ds);
           
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0] ;
        }

        /// <summary>
        /// Removes the row with this id; an id that matches nothing deletes nothing.
        /// </summary>
        public void DeleteITSlab(int ITSlabId)
        {

            try
            {
                OpenConnection();
                string sSql = " DELETE FROM  PRoll_ITSlab WHERE ITSlabId = " + ITSlabId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(sSql);


            }
            finally
            {
                CloseConnection();
            }


        }

        #endregion

    }
}
