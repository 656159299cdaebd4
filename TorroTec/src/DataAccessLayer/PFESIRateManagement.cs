/*
 * Stores and reads the PF, ESIC, account-number and gratuity rate sets kept in PRoll_PF_ESICRates,
 * where each row applies from its EffectiveFrom date, and reads formula expressions from
 * PRoll_Formula. Every method opens the inherited connection inside a try, builds its SQL text by
 * string concatenation, runs it through a SmartOfficePayroll_ helper and closes the connection in
 * finally, so no connection stays open between calls. Add and update first look for another row
 * with the same EffectiveFrom and throw if one is found, so these methods do not put two rate sets
 * on one date. Delete is refused while any payroll month from the rate's date through the latest
 * month is attendance-locked. The single-row lookups return a default object with id 0 and the
 * current time when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Gets OpenConnection, CloseConnection, EscapeSqlValue and the SmartOfficePayroll_ query
    /// helpers from DatabaseGlobal; every public method here pairs one OpenConnection with one
    /// CloseConnection.
    /// </summary>
    public class PFESIRateManagement : DatabaseGlobal
    {
        #region Methods
        /// <summary>
        /// Adding PF ESI Rate
        /// </summary>
        /// <param name="objPF_ESICRate"></param>
        public void AddPFESIRate(PF_ESICRate objPF_ESICRate)
        {
            try
            {
                // The connection is opened inside the try so that the finally block closes it in
                // every case: a duplicate found, an insert that fails, or success.
                OpenConnection();
                // The date is written as yyyy-MM-dd between # delimiters, so 1 April 2024 becomes
                // #2024-04-01#. This literal is midnight, so a match needs a stored EffectiveFrom
                // that is exactly that date with no time part.
                string strCheck = "select 1 from PRoll_PF_ESICRates where EffectiveFrom=#" + objPF_ESICRate.EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                int intCheck = SmartOfficePayroll_ExecuteScalarInt(strCheck);
                // Any result above zero means some row already starts on this date, and nothing is
                // inserted.
                if (intCheck> 0)
                {
                    // The same message text, with its trailing ", 18, 0", is thrown by the update
                    // check. Callers therefore get one message from both paths.
                    throw new Exception("PF/ESI Rate for the mentioned effective date is already exists., 18, 0");
                }
              // Every value, numbers and flags too, is placed in single quotes using its default
              // string form. A true flag goes in as 'True', and the date as '2024-04-01'. The
              // column list and the value list must stay in the same order, because the database
              // pairs them by position. The list has twenty-one entries.
              string   strQuery =
                   "INSERT INTO PRoll_PF_ESICRates (EffectiveFrom, PF_EmployeePercentage, PF_EmployeeCutOff, "
                +             "IsApplySpecialCutOff, SpecialCutOff, PF_Employeer_PensionfundPercentage,"
                +             "PF_Employeer_RemainingPercentage, AccNo2Percentage, AccNo21Percentage, AccNo22Percentage, "
                +            "IsRestrictEmployeerShare, IsRestrictEmployeeShare,"
                 +            "ESIC_EmployeePercentage, ESIC_EmployeerPercentage, ESIC_CutOff,"
                 +     "GratuityPercentage,GratuityMinServiceCompleted,AccNo2MinCharges,AccNo21MinCharges,AccNo22MinCharges,GratuityDisbursementFormulaId)"
                 +                    " Values ('" + objPF_ESICRate.EffectiveFrom.ToString("yyyy-MM-dd") + "', '"
                   + objPF_ESICRate.PF_EmployeePercentage + "', '" + objPF_ESICRate.PF_EmployeeCutOff + "', '"
                  + objPF_ESICRate.IsApplySpecialCutOff + "', '"
                      + objPF_ESICRate.SpecialCutOff + "',  '" + objPF_ESICRate.PF_Employeer_PensionfundPercentage + "',"
                        + "'" + objPF_ESICRate.PF_Employeer_RemainingPercentage + "', '" + objPF_ESICRate.AccNo2Percentage
                        + "', '" + objPF_ESICRate.AccNo21Percentage + "', '" + objPF_ESICRate.AccNo22Percentage + "', '"
                       + objPF_ESICRate.IsRestrictEmployeerShare
                           + "', '" + objPF_ESICRate.IsRestrictEmployeeShare + "',"
                       + "      '" + objPF_ESICRate.ESIC_EmployeePercentage + "', '" + objPF_ESICRate.ESIC_EmployeerPercentage + "'"
                      + ", '" + objPF_ESICRate.ESIC_CutOff + "','" + objPF_ESICRate.GratuityPercentage + "','" + objPF_ESICRate.GratuityMinServiceCompleted + "'"
                    + ",'" + objPF_ESICRate.AccNo2MinCharges + "','" + objPF_ESICRate.AccNo21MinCharges + "','"
                    + objPF_ESICRate.AccNo22MinCharges + "','" + objPF_ESICRate.GratuityDisbursementFormulaId + "')";
                // The insert is reached only after the duplicate check has passed.
                SmartOfficePayroll_ExecuteNonQuery(strQuery);

            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Updating PF ESI Rate Details
        /// </summary>
        /// <param name="objPF_ESICRate"></param>
        public void UpdatePFESIRate(PF_ESICRate objPF_ESICRate)
        {
            try
            {
                OpenConnection();
                // The check leaves out the row being edited by its PF_ESICRateId. Saving row 5
                // with its own date of 2024-04-01 unchanged finds only row 5, which is excluded,
                // so the count is zero and the update goes on. Moving row 5 to a date that row 7
                // already holds throws.
                string strCheck = "select 1 from PRoll_PF_ESICRates where EffectiveFrom=#" + objPF_ESICRate.EffectiveFrom.ToString("yyyy-MM-dd") + "# and PF_ESICRateId<>" + objPF_ESICRate.PF_ESICRateId;
                int intCheck = SmartOfficePayroll_ExecuteScalarInt(strCheck);
                if (intCheck > 0)
                {
                    throw new Exception("PF/ESI Rate for the mentioned effective date is already exists., 18, 0");
                }
               // Rewrites every stored column of the row chosen by PF_ESICRateId, EffectiveFrom
               // included. Values are quoted in the same way as in the insert.
               string strQuery = "UPDATE PRoll_PF_ESICRates " +
                       "SET EffectiveFrom = '" + objPF_ESICRate.EffectiveFrom.ToString("yyyy-MM-dd") + "', PF_EmployeePercentage = '" + objPF_ESICRate.PF_EmployeePercentage + "', PF_EmployeeCutOff = '" + objPF_ESICRate.PF_EmployeeCutOff + "',"
                   + "IsApplySpecialCutOff = '" + objPF_ESICRate.IsApplySpecialCutOff + "', SpecialCutOff = '" + objPF_ESICRate.SpecialCutOff + "', "
                   + "PF_Employeer_PensionfundPercentage ='" + objPF_ESICRate.PF_Employeer_PensionfundPercentage + "', PF_Employeer_RemainingPercentage = '" + objPF_ESICRate.PF_Employeer_RemainingPercentage + "', AccNo2Percentage = '" + objPF_ESICRate.AccNo2Percentage + "',"
                   + "       AccNo21Percentage = '" + objPF_ESICRate.AccNo21Percentage + "', AccNo22Percentage = '" + objPF_ESICRate.AccNo22Percentage + "', "
                   + "IsRestrictEmployeerShare = '" + objPF_ESICRate.IsRestrictEmployeerShare + "', IsRestrictEmployeeShare = '" + objPF_ESICRate.IsRestrictEmployeeShare + "', ESIC_EmployeePercentage = '" + objPF_ESICRate.ESIC_EmployeePercentage + "',"
                    + "       ESIC_EmployeerPercentage = '" + objPF_ESICRate.ESIC_EmployeerPercentage + "', ESIC_CutOff = '" + objPF_ESICRate.ESIC_CutOff + "',"
                   + "         GratuityPercentage='" + objPF_ESICRate.GratuityPercentage + "',GratuityMinServiceCompleted ='" + objPF_ESICRate.GratuityMinServiceCompleted + "'"
                   + ", AccNo2MinCharges='" + objPF_ESICRate.AccNo2MinCharges + "',AccNo21MinCharges='" + objPF_ESICRate.AccNo21MinCharges + "',AccNo22MinCharges='" + objPF_ESICRate.AccNo22MinCharges + "',GratuityDisbursementFormulaId='" + objPF_ESICRate.GratuityDisbursementFormulaId + "'"
                   + " WHERE  PF_ESICRateId = " + objPF_ESICRate.PF_ESICRateId;

            SmartOfficePayroll_ExecuteNonQuery(strQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Deletion of Rates
        /// </summary>
        /// <param name="PF_ESICRateId"></param>
        public void DeletePFESIRate(int PF_ESICRateId)
        {
            try
            {
                OpenConnection();
                // Reads the rate's own start date, which becomes the lower bound of the lock
                // check.
                string strFromDate = "select EffectiveFrom " +
                                "FROM   PRoll_PF_ESICRates " +
                                  "  WHERE  PF_ESICRateId = " + PF_ESICRateId;

                DateTime dtFromDate = Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(strFromDate));
                // The latest PayrollMonth (top 1 in descending order) becomes the upper bound, so
                // the range covers the months from the rate's start up to the newest month.
                string strMaxMonth = "select top 1 PayrollMonth from PRoll_Month order by PayrollMonth desc";
                DateTime dtToDate = Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(strMaxMonth));
                int intCheck = 0;
                // BETWEEN includes both ends. Take a rate from 2024-04-01 and a latest month of
                // 2024-09-01: a locked 2024-06-01 month is found and the delete is refused. A rate
                // dated after the latest month gives an empty range, so the delete goes ahead.
                string strCheckLockedMonth = "select 1 from PRoll_Month where " +
                                                "PayrollMonth between #" + dtFromDate.ToString("yyyy-MM-dd") + "# and  #" + dtToDate.ToString("yyyy-MM-dd") +
                                    "# and IsAttendanceLocked=1";

                int intLockRecordCount = SmartOfficePayroll_ExecuteScalarInt(strCheckLockedMonth);
                if (intLockRecordCount > 0)
                {
                    // intCheck only mirrors whether the lock query found a row: 1 if it did, 0 if
                    // not.
                    intCheck = 1;
                }
                else
                {
                    intCheck = 0;
                }
                if (intCheck == 1)
                {
                    throw new Exception("Any of the month has been locked. So Employee Advance cannot be deleted., 18, 0");
                }
                // The row is removed only after the lock check has passed.
                string strQuery = "DELETE FROM   PRoll_PF_ESICRates WHERE  PF_ESICRateId =" + PF_ESICRateId;
                SmartOfficePayroll_ExecuteNonQuery(strQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Getting PF ESI Rate Details
        /// </summary>
        /// <param name="PF_ESICRateId"></param>
        /// <returns></returns>
        public PF_ESICRate GePFESIRateDetails(int PF_ESICRateId)
        {
            // These defaults, id 0 and the current time, are what callers get back when no row has
            // the requested id. An id of 0 in the result therefore means "not found".
            DataSet dsTemp = new DataSet();
            PF_ESICRate objPF_ESICRate = new PF_ESICRate();
            objPF_ESICRate.PF_ESICRateId = 0;
            objPF_ESICRate.EffectiveFrom = DateTime.Now;
            try
            {
                OpenConnection();
                string strQuery = " SELECT * FROM   PRoll_PF_ESICRates " +
                                   "WHERE PF_ESICRateId = " + PF_ESICRateId;
                // The helper fills dsTemp, and the query's rows are read from Tables[0]. Only the
                // first row is used.
                SmartOfficePayroll_FillDataset(strQuery, "", dsTemp, "");
                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    // The id is narrowed to a short, so a stored id above 32767 makes
                    // Convert.ToInt16 throw OverflowException.
                    objPF_ESICRate.PF_ESICRateId = Convert.ToInt16(dsTemp.Tables[0].Rows[0]["PF_ESICRateId"]);
                    // These columns are converted without a DBNull check. A null in any of them
                    // makes Convert.ToSingle or Convert.ToBoolean throw InvalidCastException, and
                    // the exception passes out after the finally block runs.
                    objPF_ESICRate.PF_EmployeePercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["PF_EmployeePercentage"]);
                    objPF_ESICRate.PF_EmployeeCutOff = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["PF_EmployeeCutOff"]);
                    objPF_ESICRate.SpecialCutOff = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["SpecialCutOff"]);
                    objPF_ESICRate.PF_Employeer_PensionfundPercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["PF_Employeer_PensionfundPercentage"]);
                    objPF_ESICRate.PF_Employeer_RemainingPercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["PF_Employeer_RemainingPercentage"]);
                    objPF_ESICRate.AccNo2Percentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo2Percentage"]);
                    objPF_ESICRate.AccNo21Percentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo21Percentage"]);
                    objPF_ESICRate.AccNo22Percentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo22Percentage"]);

                    // The three minimum-charge columns may be null; null reads as 0.
                    objPF_ESICRate.AccNo2MinCharges = dsTemp.Tables[0].Rows[0]["AccNo2MinCharges"] == DBNull.Value ? 0 : Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo2MinCharges"]);
                    objPF_ESICRate.AccNo21MinCharges = dsTemp.Tables[0].Rows[0]["AccNo21MinCharges"] == DBNull.Value ? 0 : Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo21MinCharges"]);
                    objPF_ESICRate.AccNo22MinCharges = dsTemp.Tables[0].Rows[0]["AccNo22MinCharges"] == DBNull.Value ? 0 : Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo22MinCharges"]);
                    objPF_ESICRate.ESIC_EmployeePercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["ESIC_EmployeePercentage"]);
                    objPF_ESICRate.ESIC_EmployeerPercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["ESIC_EmployeerPercentage"]);
                    objPF_ESICRate.ESIC_CutOff = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["ESIC_CutOff"]);
                    objPF_ESICRate.IsRestrictEmployeerShare = Convert.ToBoolean(dsTemp.Tables[0].Rows[0]["IsRestrictEmployeerShare"]);
                    objPF_ESICRate.IsRestrictEmployeeShare = Convert.ToBoolean(dsTemp.Tables[0].Rows[0]["IsRestrictEmployeeShare"]);
                    objPF_ESICRate.IsApplySpecialCutOff = Convert.ToBoolean(dsTemp.Tables[0].Rows[0]["IsApplySpecialCutOff"]);
                    // Replaces the DateTime.Now default with the stored start date.
                    objPF_ESICRate.EffectiveFrom = Convert.ToDateTime(dsTemp.Tables[0].Rows[0]["EffectiveFrom"]);
                    // The gratuity percentage, minimum service and formula id also read null as 0.
                    // The last two are narrowed to short.
                    objPF_ESICRate.GratuityPercentage = dsTemp.Tables[0].Rows[0]["GratuityPercentage"] != DBNull.Value ? Convert.ToSingle(dsTemp.Tables[0].Rows[0]["GratuityPercentage"]) : 0;
                    objPF_ESICRate.GratuityMinServiceCompleted = dsTemp.Tables[0].Rows[0]["GratuityMinServiceCompleted"] != DBNull.Value ? Convert.ToInt16(dsTemp.Tables[0].Rows[0]["GratuityMinServiceCompleted"]) : (short)0;
                    objPF_ESICRate.GratuityDisbursementFormulaId = dsTemp.Tables[0].Rows[0]["GratuityDisbursementFormulaId"] != DBNull.Value ? Convert.ToInt16(dsTemp.Tables[0].Rows[0]["GratuityDisbursementFormulaId"]) : (short)0;
                

                }
            }
            finally
            {
                // All values have already been copied into objPF_ESICRate, so the returned object
                // does not depend on the disposed data set.
                dsTemp.Dispose();
                CloseConnection();
            }
            return objPF_ESICRate;
        }

        /// <summary>
        /// Getting PF Rate based on EffectiveFrom date
        /// </summary>
        /// <param name="EffectiveFrom"></param>
        /// <returns></returns>
        public PF_ESICRate GePFESIRateDetailsByEffectiveFrom(string EffectiveFrom)
        {
            DataSet dsTemp = new DataSet();
            PF_ESICRate objPF_ESICRate = new PF_ESICRate();
            objPF_ESICRate.PF_ESICRateId = 0;
            objPF_ESICRate.EffectiveFrom = DateTime.Now;
            try
            {
                OpenConnection();
                // Picks the rate set in force on the given date: the newest row whose
                // EffectiveFrom is on or before it. With rows from 2023-04-01 and 2024-04-01, an
                // input of "2024-01-15" returns the 2023-04-01 row. A null input becomes an empty
                // string, and any '#' is removed so the text stays inside the date delimiters. The
                // string must be in a form the database reads as a date.
                string strQuery = " SELECT top 1 * FROM   PRoll_PF_ESICRates " +
                                   "WHERE EffectiveFrom <= #" + (EffectiveFrom ?? "").Replace("#", "") + "# order by EffectiveFrom desc";
                SmartOfficePayroll_FillDataset(strQuery, "", dsTemp, "");
                // A date earlier than every stored rate returns no row, and the caller gets the
                // defaults: id 0 and the current time.
                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    // Unlike the lookup by id, this one reads a null id as 0. The other columns
                    // are converted the same way, with the same null behaviour.
                    objPF_ESICRate.PF_ESICRateId = dsTemp.Tables[0].Rows[0]["PF_ESICRateId"] != DBNull.Value ? Convert.ToInt16(dsTemp.Tables[0].Rows[0]["PF_ESICRateId"]) : 0;
                    objPF_ESICRate.PF_EmployeePercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["PF_EmployeePercentage"]);
                    objPF_ESICRate.PF_EmployeeCutOff = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["PF_EmployeeCutOff"]);
                    objPF_ESICRate.SpecialCutOff = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["SpecialCutOff"]);
                    objPF_ESICRate.PF_Employeer_PensionfundPercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["PF_Employeer_PensionfundPercentage"]);
                    objPF_ESICRate.PF_Employeer_RemainingPercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["PF_Employeer_RemainingPercentage"]);
                    objPF_ESICRate.AccNo2Percentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo2Percentage"]);
                    objPF_ESICRate.AccNo21Percentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo21Percentage"]);
                    objPF_ESICRate.AccNo22Percentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo22Percentage"]);

                    objPF_ESICRate.AccNo2MinCharges = dsTemp.Tables[0].Rows[0]["AccNo2MinCharges"] == DBNull.Value ? 0 : Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo2MinCharges"]);
                    objPF_ESICRate.AccNo21MinCharges = dsTemp.Tables[0].Rows[0]["AccNo21MinCharges"] == DBNull.Value ? 0 : Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo21MinCharges"]);
                    objPF_ESICRate.AccNo22MinCharges = dsTemp.Tables[0].Rows[0]["AccNo22MinCharges"] == DBNull.Value ? 0 : Convert.ToSingle(dsTemp.Tables[0].Rows[0]["AccNo22MinCharges"]);

                    objPF_ESICRate.ESIC_EmployeePercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["ESIC_EmployeePercentage"]);
                    objPF_ESICRate.ESIC_EmployeerPercentage = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["ESIC_EmployeerPercentage"]);
                    objPF_ESICRate.ESIC_CutOff = Convert.ToSingle(dsTemp.Tables[0].Rows[0]["ESIC_CutOff"]);
                    objPF_ESICRate.IsRestrictEmployeerShare = Convert.ToBoolean(dsTemp.Tables[0].Rows[0]["IsRestrictEmployeerShare"]);
                    objPF_ESICRate.IsRestrictEmployeeShare = Convert.ToBoolean(dsTemp.Tables[0].Rows[0]["IsRestrictEmployeeShare"]);
                    objPF_ESICRate.IsApplySpecialCutOff = Convert.ToBoolean(dsTemp.Tables[0].Rows[0]["IsApplySpecialCutOff"]);
                    objPF_ESICRate.EffectiveFrom = Convert.ToDateTime(dsTemp.Tables[0].Rows[0]["EffectiveFrom"]);
                    objPF_ESICRate.GratuityPercentage = dsTemp.Tables[0].Rows[0]["GratuityPercentage"] != DBNull.Value ? Convert.ToSingle(dsTemp.Tables[0].Rows[0]["GratuityPercentage"]) : 0;
                    objPF_ESICRate.GratuityMinServiceCompleted = dsTemp.Tables[0].Rows[0]["GratuityMinServiceCompleted"] != DBNull.Value ? Convert.ToInt16(dsTemp.Tables[0].Rows[0]["GratuityMinServiceCompleted"]) : (short)0;                   
                   
                    objPF_ESICRate.GratuityDisbursementFormulaId = dsTemp.Tables[0].Rows[0]["GratuityDisbursementFormulaId"] != DBNull.Value ? Convert.ToInt16(dsTemp.Tables[0].Rows[0]["GratuityDisbursementFormulaId"]) : (short)0;
                   
                }
            }
            finally
            {
                dsTemp.Dispose();
                CloseConnection();
            }
            return objPF_ESICRate;
        }
        /// <summary>
        /// Returns the Expression text of the formula with this FormulaId. If more than one row
        /// matches, top 1 takes the first.
        /// </summary>
        public string GetGratuityFormula(int FormulaId)
        { 
            string strFormula="";
            try
            {
                OpenConnection();
                string strQuery = " SELECT top 1 Expression from PRoll_Formula where FormulaId=" + FormulaId;
                strFormula = SmartOfficePayroll_ExecuteScalarString(strQuery);
            }
            finally
            {
                CloseConnection();
            }
            return strFormula;
        }
        /// <summary>
        /// Looks the formula up by FormulaName instead of by id. The name passes through
        /// EscapeSqlValue before it is quoted into the query.
        /// </summary>
        public string GetGratuityFormulaExp(string FormulaName)
        {
            string strFormula = "";
            try
            {
                OpenConnection();
                string strQuery = " SELECT top 1 Expression from PRoll_Formula where FormulaName='" + EscapeSqlValue(FormulaName) + "'" ;
                strFormula = SmartOfficePayroll_ExecuteScalarString(strQuery);
            }
            finally
            {
                CloseConnection();
            }
            return strFormula;
        }
        /// <summary>
        /// Runs the same query as GetGratuityFormula but through ExecuteScalar. Convert.ToString
        /// turns a null or DBNull result into an empty string.
        /// </summary>
        public string GetLeaveEncashmentFormula(int FormulaId)
        {
            string strFormula = "";
            try
            {
                OpenConnection();
                string strQuery = " SELECT top 1 Expression from PRoll_Formula where FormulaId=" + FormulaId;
                strFormula = Convert.ToString(SmartOfficePayroll_ExecuteScalar(strQuery));
            }
            finally
            {
                CloseConnection();
            }
            return strFormula;
        }
        /// <summary>
        /// Getting PF ESI Rates
        /// </summary>
        /// <returns></returns>
        public List<PF_ESICRate> GetPFESIRates()
        {
            DataSet dsPF_ESICRates  = new DataSet();
            List<PF_ESICRate> objPF_ESICRates = new List<PF_ESICRate>();
            try
            {
                OpenConnection();
                // The column list leaves out the gratuity and minimum-charge columns, so the
                // mapped objects carry only the columns selected here.
                string strQuery = "   SELECT PF_ESICRateId, EffectiveFrom, PF_EmployeePercentage, PF_EmployeeCutOff, IsApplySpecialCutOff, SpecialCutOff, PF_Employeer_PensionfundPercentage, PF_Employeer_RemainingPercentage, AccNo2Percentage, AccNo21Percentage, AccNo22Percentage, IsRestrictEmployeerShare, IsRestrictEmployeeShare, ESIC_EmployeePercentage, ESIC_EmployeerPercentage, ESIC_CutOff    FROM   PRoll_PF_ESICRates";
                SmartOfficePayroll_FillDataset(strQuery, "", dsPF_ESICRates, "");
                // CommonFunction.ConvertDataTable turns each row of the result into a PF_ESICRate.
                // The method returns an empty list if the table has no rows.
                objPF_ESICRates = CommonFunction.ConvertDataTable<PF_ESICRate>(dsPF_ESICRates.Tables[0]);
            }
            finally
            {
                dsPF_ESICRates.Dispose();
                CloseConnection();
            }
            return objPF_ESICRates;

        }
        /// <summary>
        /// Getting PF ESI Rates
        /// </summary>
        /// <returns></returns>
        public DataTable GetPFESIRatesDataTable()
        {
            DataSet dsPF_ESICRates = new DataSet();
            List<PF_ESICRate> objPF_ESICRates = new List<PF_ESICRate>();
            try
            {
                OpenConnection();
                // Runs the same query as GetPFESIRates but returns the filled table itself instead
                // of mapped objects.
                string strQuery = "   SELECT PF_ESICRateId, EffectiveFrom, PF_EmployeePercentage, PF_EmployeeCutOff, IsApplySpecialCutOff, SpecialCutOff, PF_Employeer_PensionfundPercentage, PF_Employeer_RemainingPercentage, AccNo2Percentage, AccNo21Percentage, AccNo22Percentage, IsRestrictEmployeerShare, IsRestrictEmployeeShare, ESIC_EmployeePercentage, ESIC_EmployeerPercentage, ESIC_CutOff    FROM   PRoll_PF_ESICRates";
                SmartOfficePayroll_FillDataset(strQuery, "", dsPF_ESICRates, "");

            }
            finally
            {
                dsPF_ESICRates.Dispose();
                CloseConnection();
            }
            return dsPF_ESICRates.Tables[0];

        }

        #endregion
    }
}
