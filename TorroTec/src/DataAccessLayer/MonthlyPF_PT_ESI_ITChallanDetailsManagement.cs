/*
 * Keeps one challan record per payroll month of PF, ESI and IT deposits (amount, date, challan
 * number and cheque number) in MonthlyPF_PT_ESI_ITChallanDetails. Every method builds its SQL as
 * text, with dates placed between # delimiters in yyyy-MM-dd form. Each method except the lock
 * check opens the inherited connection first and closes it in a finally block. Deleting is
 * guarded: the record's own PayrollMonth is read first, and the delete is refused when that month
 * or any later payroll month has attendance locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using TorroTec;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
namespace TorroTec.DataAccessLayer
{
    public class MonthlyPF_PT_ESI_ITChallanDetailsManagement : DatabaseGlobal
    {
        #region MonthlyPF_PT_ESI_ITChallanDetailsManagement

        /// <summary>
        /// Text fields pass through EscapeSqlValue before being placed between single quotes.
        /// Amounts and dates are written with their default ToString, which uses the current
        /// culture, so the database must accept that culture's number and date format.
        /// </summary>
        public void AddMonthlyPF_PT_ESI_ITChallanDetails(TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails objMonthlyPF_PT_ESI_ITChallanDetails )
        {

            try
            {
                OpenConnection();
                // The Values list is matched to this column list by position only, so both lists
                // must keep the same order and count of thirteen.
                string qry = " INSERT INTO MonthlyPF_PT_ESI_ITChallanDetails (PayrollMonth, PFAmountDeposited, PFDepositedDate, PFChallanNo, PFDepositedChequeNumber, ESIAmountDeposited, ESIDepositedDate,";
                 qry +="    ESIChallanNo, ESIDepositedChequeNumber, ITAmountDeposited, ITDepositedDate, ITChallanNo, ITDepositedChequeNumber)"+
                       " Values ( '" + objMonthlyPF_PT_ESI_ITChallanDetails.PayrollMonth.ToString() + "', '" + objMonthlyPF_PT_ESI_ITChallanDetails.PFAmountDeposited.ToString() + "', '" + objMonthlyPF_PT_ESI_ITChallanDetails.PFDepositedDate.ToString() + "',  '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.PFChallanNo) + "', '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.PFDepositedChequeNumber) + "', '" + objMonthlyPF_PT_ESI_ITChallanDetails.ESIAmountDeposited.ToString() + "', '" + objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedDate.ToString() + "', '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.ESIChallanNo) + "', '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedChequeNumber) + "', '" + objMonthlyPF_PT_ESI_ITChallanDetails.ITAmountDeposited.ToString() + "',    '" + objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedDate.ToString() + "','" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.ESIChallanNo) + "', '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedChequeNumber) + "' )";

                SmartOfficePayroll_ExecuteNonQuery(qry);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose MonthlyPF_PT_ESI_ITChallanId matches; an id
        /// with no row updates nothing.
        /// </summary>
        public void UpdateMonthlyPF_PT_ESI_ITChallanDetails(TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails objMonthlyPF_PT_ESI_ITChallanDetails)
        {

            try
            {
                OpenConnection();

                // The id in the WHERE clause is numeric and unquoted, while every SET value is
                // quoted text built the same way as in the insert.
                string qry = " UPDATE MonthlyPF_PT_ESI_ITChallanDetails" +
                             "    SET    PayrollMonth = '" + objMonthlyPF_PT_ESI_ITChallanDetails.PayrollMonth.ToString() + "', PFAmountDeposited = '" + objMonthlyPF_PT_ESI_ITChallanDetails.PFAmountDeposited.ToString() + "', PFDepositedDate = '" + objMonthlyPF_PT_ESI_ITChallanDetails.PFDepositedDate.ToString() + "', PFChallanNo = '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.PFChallanNo) + "',   PFDepositedChequeNumber = '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.PFDepositedChequeNumber) + "', ESIAmountDeposited = '" + objMonthlyPF_PT_ESI_ITChallanDetails.ESIAmountDeposited.ToString() + "', ESIDepositedDate = '" + objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedDate.ToString() + "',   ESIChallanNo = '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.ESIChallanNo) + "', ESIDepositedChequeNumber = '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedChequeNumber) + "', ITAmountDeposited = '" + objMonthlyPF_PT_ESI_ITChallanDetails.ITAmountDeposited.ToString() + "',   ITDepositedDate = '" + objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedDate.ToString() + "', ITChallanNo = '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.ESIChallanNo) + "', ITDepositedChequeNumber = '" + EscapeSqlValue(objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedChequeNumber) + "'"+
                             "    WHERE  MonthlyPF_PT_ESI_ITChallanId = " + objMonthlyPF_PT_ESI_ITChallanDetails.MonthlyPF_PT_ESI_ITChallanId.ToString();


                SmartOfficePayroll_ExecuteNonQuery(qry);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// When no row matches, the result keeps MonthlyPF_PT_ESI_ITChallanId 0, so callers can
        /// test for 0 to tell "not found" from a loaded record.
        /// </summary>
        public TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails GetMonthlyPF_PT_ESI_ITChallanDetailsDetails(int MonthlyPF_PT_ESI_ITChallanDetailsId)
        {
            DataSet dsMonthlyPF_PT_ESI_ITChallanDetailsDetails = new DataSet();
            TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails objMonthlyPF_PT_ESI_ITChallanDetails = new TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails { MonthlyPF_PT_ESI_ITChallanId = 0 };

            try
            {
                OpenConnection();
                string qry = "SELECT * FROM   MonthlyPF_PT_ESI_ITChallanDetails WHERE MonthlyPF_PT_ESI_ITChallanId = " + MonthlyPF_PT_ESI_ITChallanDetailsId.ToString();

                 SmartOfficePayroll_FillDataset(qry, "", dsMonthlyPF_PT_ESI_ITChallanDetailsDetails, "");
                // The connection is released as soon as the dataset is filled, before the row is
                // mapped; the finally block then calls CloseConnection a second time.
                CloseConnection();
                if (dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToInt16 throws OverflowException for an id above 32767. A DBNull in
                    // any amount or date column throws InvalidCastException. The IT date, IT
                    // challan number and IT cheque number are not read here and keep the values of
                    // the newly created model.
                    objMonthlyPF_PT_ESI_ITChallanDetails.MonthlyPF_PT_ESI_ITChallanId = Convert.ToInt16(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["MonthlyPF_PT_ESI_ITChallanId"]); objMonthlyPF_PT_ESI_ITChallanDetails.PayrollMonth = Convert.ToDateTime(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["PayrollMonth"]); objMonthlyPF_PT_ESI_ITChallanDetails.PFAmountDeposited = Convert.ToDecimal(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["PFAmountDeposited"]); objMonthlyPF_PT_ESI_ITChallanDetails.PFDepositedDate = Convert.ToDateTime(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["PFDepositedDate"]); objMonthlyPF_PT_ESI_ITChallanDetails.PFChallanNo = Convert.ToString(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["PFChallanNo"]); objMonthlyPF_PT_ESI_ITChallanDetails.PFDepositedChequeNumber = Convert.ToString(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["PFDepositedChequeNumber"]); objMonthlyPF_PT_ESI_ITChallanDetails.ESIAmountDeposited = Convert.ToDecimal(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["ESIAmountDeposited"]); objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedDate = Convert.ToDateTime(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["ESIDepositedDate"]); objMonthlyPF_PT_ESI_ITChallanDetails.ESIChallanNo = Convert.ToString(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["ESIChallanNo"]); objMonthlyPF_PT_ESI_ITChallanDetails.ESIDepositedChequeNumber = Convert.ToString(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["ESIDepositedChequeNumber"]); objMonthlyPF_PT_ESI_ITChallanDetails.ITAmountDeposited = Convert.ToDecimal(dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Tables[0].Rows[0]["ITAmountDeposited"]);
                }
            }
            finally
            {
                dsMonthlyPF_PT_ESI_ITChallanDetailsDetails.Dispose(); CloseConnection();
            }

            return objMonthlyPF_PT_ESI_ITChallanDetails;
        }
        /// <summary>
        /// Returns every record for the month as converted by CommonFunction.ConvertDataTable, or
        /// an empty list when none match.
        /// </summary>
        public List<TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails> GetMonthlyPF_PT_ESI_ITChallanDetailss(DateTime PayrollMonth)
        {
            DataSet dsMonthlyPF_PT_ESI_ITChallanDetails = new DataSet();
            List<TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails> lstMonthlyPF_PT_ESI_ITChallanDetails = new List<TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails>();

            try
            {
                OpenConnection();

                // The format drops the time of day, so only the calendar day is compared; a
                // PayrollMonth of the 15th at 10:00 queries the 15th. A record finds a match only
                // if the caller passes the same day that was stored.
                string qry = "SELECT * FROM   MonthlyPF_PT_ESI_ITChallanDetails WHERE PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataset(qry, "", dsMonthlyPF_PT_ESI_ITChallanDetails, "");
                lstMonthlyPF_PT_ESI_ITChallanDetails = CommonFunction.ConvertDataTable<TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails>(dsMonthlyPF_PT_ESI_ITChallanDetails.Tables[0]);

            }
            finally
            {
                dsMonthlyPF_PT_ESI_ITChallanDetails.Dispose(); CloseConnection();
            }

            return lstMonthlyPF_PT_ESI_ITChallanDetails;

        }
        /// <summary>
        /// Runs the same query as GetMonthlyPF_PT_ESI_ITChallanDetailss but returns the raw table
        /// instead of model objects.
        /// </summary>
        public DataTable GetMonthlyPF_PT_ESI_ITChallanDetailssDataTable(DateTime PayrollMonth)
        {
            DataSet dsMonthlyPF_PT_ESI_ITChallanDetails = new DataSet();
            List<TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails> lstMonthlyPF_PT_ESI_ITChallanDetails = new List<TorroTec.Models.MonthlyPF_PT_ESI_ITChallanDetails>();

            try
            {
                OpenConnection();
                string qry = "SELECT * FROM   MonthlyPF_PT_ESI_ITChallanDetails WHERE PayrollMonth=#"+PayrollMonth.ToString("yyyy-MM-dd")+"#";

                SmartOfficePayroll_FillDataset(qry, "", dsMonthlyPF_PT_ESI_ITChallanDetails, "");

            }
            finally
            {
                dsMonthlyPF_PT_ESI_ITChallanDetails.Dispose(); CloseConnection();
            }

            return dsMonthlyPF_PT_ESI_ITChallanDetails.Tables[0];

        }

        /// <summary>
        /// Delete calls this while its own connection is already open; the method does not open or
        /// close one itself.
        /// </summary>
        public Boolean udf_IsAnyMonthIsLocked(DateTime PayrollMonth)
        {
            Boolean IsMonthIsAlreadyLocked = false;

            // The >= comparison means a lock on any later month also counts. For example, removing
            // a record for April is refused once June is locked, even if April itself is still
            // open.
            string qry = "select COUNT(*) from PRoll_Month where PayrollMonth>= #" + PayrollMonth.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked=true";
            int cnt = SmartOfficePayroll_ExecuteScalarInt(qry);

            // Any positive count gives true; the number of locked months does not matter.
            if (cnt > 0)
            {
                IsMonthIsAlreadyLocked = true;
            }
            return IsMonthIsAlreadyLocked;
        }

        /// <summary>
        /// The order of steps is fixed: read the record's month, check the lock, then delete. When
        /// the check fails, the exception is raised before the DELETE runs, so nothing is removed.
        /// </summary>
        public void DeleteMonthlyPF_PT_ESI_ITChallanDetails(int MonthlyPF_PT_ESI_ITChallanId)
        {
            try
            {
                OpenConnection();
                Boolean IsMonthLocked = false;

                string strComman = "select PayrollMonth from MonthlyPF_PT_ESI_ITChallanDetails WHERE  MonthlyPF_PT_ESI_ITChallanId =" + MonthlyPF_PT_ESI_ITChallanId.ToString();
                // The month comes from the stored record, not from the caller, so the lock rule
                // follows the record's own PayrollMonth.
                DateTime PayrollMonth = Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(strComman));
                IsMonthLocked = udf_IsAnyMonthIsLocked(PayrollMonth);
                if (IsMonthLocked)
                {
                    // The exception is raised inside the try, so the finally block still closes
                    // the connection.
                    throw new Exception("payroll has been locked for this Month., 18, 0");
                }

                string qry = " DELETE  FROM MonthlyPF_PT_ESI_ITChallanDetails WHERE  MonthlyPF_PT_ESI_ITChallanId = " + MonthlyPF_PT_ESI_ITChallanId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(qry);
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion
    }
}
