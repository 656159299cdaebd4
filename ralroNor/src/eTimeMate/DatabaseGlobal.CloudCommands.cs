/*
 * Runs SQL Server commands through System.Data.SqlClient for the cloud side of the shared database
 * helper. Each method gets a connection from ConnctToDBSQLClient for the given account name, runs
 * one command, then calls CloseSQLClientConnection and converts the outcome. The scalar helpers
 * differ only in how they turn a missing result (no row, or a SQL NULL) into a default such as an
 * empty string, zero, false or 1900-01-01. The table helpers join an optional filter onto the
 * query text, patch stray connectors left in front of an ORDER BY, and let a SqlDataAdapter load
 * the rows. Every method except the non-query without filter and the insert builder passes its
 * text through FilterCommand first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Configuration;
using System.Windows.Forms;

namespace eTimeMate
{
    public abstract partial class DatabaseGlobal
    {
        #region eTimeProject_DayTimeAttendance
        /// <summary>
        /// Returns ExecuteScalar's raw value: the first column of the first row, null when no row
        /// comes back, and DBNull.Value when that cell is SQL NULL, so callers must handle both.
        /// </summary>
        object eTime_ExecuteScalar_Cloud(string cmdText, string AccountName = "")
        {
            object objResult = new object();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);

                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    // A CommandTimeout of zero makes ADO.NET wait without limit instead of its
                    // 30-second default, so long queries are not cut off.
                    objCmd.CommandTimeout = 0;
                    objResult = objCmd.ExecuteScalar();
                }
                CloseSQLClientConnection(objCon);
                return objResult;
            }
        }

        /// <summary>
        /// Same query path as eTime_ExecuteScalar_Cloud, but both the no-row case (null) and the
        /// SQL NULL case (DBNull) become an empty string, so callers cannot tell them apart from a
        /// stored empty string.
        /// </summary>
        string eTime_ExecuteScalarStr_Cloud(string cmdText, string AccountName = "")
        {
            object objResult = new object();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    objResult = objCmd.ExecuteScalar();
                }
                CloseSQLClientConnection(objCon);

                //Return
                if (objResult == System.DBNull.Value)
                {
                    return "";
                }
                else if (objResult == null)
                {
                    return "";
                }
                else
                {
                    return objResult.ToString();
                }
            }
        }

        /// <summary>
        /// Returns 1900-01-01 00:00:00 as the marker for no row or NULL; any other value goes
        /// through Convert.ToDateTime, which throws if it is neither a date nor a parsable date
        /// string.
        /// </summary>
        DateTime eTime_ExecuteScalarDateTime_Cloud(string cmdText, string AccountName = "")
        {
            object objResult = new object();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    objResult = objCmd.ExecuteScalar();
                }
                CloseSQLClientConnection(objCon);

                //Return
                if (objResult == System.DBNull.Value)
                {
                    return Convert.ToDateTime("1900-01-01 00:00:00");
                }
                else if (objResult == null)
                {
                    return Convert.ToDateTime("1900-01-01 00:00:00");
                }
                else
                {
                    return Convert.ToDateTime(objResult);
                }
            }
        }

        /// <summary>
        /// No row or NULL gives 0; a value outside Int32 range makes Convert.ToInt32 throw
        /// OverflowException, and a non-numeric string throws FormatException, so wide values need
        /// the Long or Decimal variant.
        /// </summary>
        int eTime_ExecuteScalarInt_Cloud(string cmdText, string AccountName = "")
        {
            object objResult = new object();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    objResult = objCmd.ExecuteScalar();
                }
                CloseSQLClientConnection(objCon);

                //Return
                if (objResult == System.DBNull.Value)
                {
                    return 0;
                }
                else if (objResult == null)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt32(objResult);
                }
            }
        }

        /// <summary>
        /// Int64 counterpart of the int helper: no row or NULL gives 0, otherwise Convert.ToInt64
        /// converts the value, e.g. a bigint of 5000000000 comes back whole.
        /// </summary>
        Int64 eTime_ExecuteScalarLong_Cloud(string cmdText, string AccountName = "")
        {
            object objResult = new object();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    objResult = objCmd.ExecuteScalar();
                }
                CloseSQLClientConnection(objCon);

                //Return
                if (objResult == System.DBNull.Value)
                {
                    return 0;
                }
                else if (objResult == null)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt64(objResult);
                }
            }
        }

        /// <summary>
        /// Decimal keeps exact fractional values, e.g. 12.345 stays 12.345 rather than being
        /// rounded; no row or NULL gives 0.
        /// </summary>
        decimal eTime_ExecuteScalarDecimal_Cloud(string cmdText, string AccountName = "")
        {
            object objResult = new object();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    objResult = objCmd.ExecuteScalar();
                }
                CloseSQLClientConnection(objCon);

                //Return
                if (objResult == System.DBNull.Value)
                {
                    return 0;
                }
                else if (objResult == null)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToDecimal(objResult);
                }
            }
        }

        /// <summary>
        /// Convert.ToBoolean maps a SQL bit to its value, any nonzero number to true, and the
        /// strings "True" or "False" regardless of case; other strings throw FormatException. No
        /// row or NULL gives false.
        /// </summary>
        bool eTime_ExecuteScalarbool_Cloud(string cmdText, string AccountName = "")
        {
            object objResult = new object();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    objResult = objCmd.ExecuteScalar();
                }
                CloseSQLClientConnection(objCon);

                //Return
                if (objResult == System.DBNull.Value)
                {
                    return false;
                }
                else if (objResult == null)
                {
                    return false;
                }
                else
                {
                    return Convert.ToBoolean(objResult);
                }
            }
        }

        /// <summary>
        /// The result is rounded to two decimal places, e.g. 3.14159 comes back as 3.14; no row or
        /// NULL gives 0.
        /// </summary>
        double eTime_ExecuteScalarDouble_Cloud(string cmdText, string AccountName = "")
        {
            object objResult = new object();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    objResult = objCmd.ExecuteScalar();
                }
                CloseSQLClientConnection(objCon);

                //Return
                if (objResult == System.DBNull.Value)
                {
                    return 0;
                }
                else if (objResult == null)
                {
                    return 0;
                }
                else
                {
                    // Math.Round without a mode rounds exact midpoints to even, so 0.125 becomes
                    // 0.12, not 0.13.
                    return Math.Round(Convert.ToDouble(objResult), 2);
                }
            }
        }

        /// <summary>
        /// Joins FilterExpression onto cmdText and fills the caller's DataTable; Fill adds to that
        /// table rather than clearing rows it already holds.
        /// </summary>
        void eTime_FillDataTable_Cloud(string cmdText, string FilterExpression, DataTable objDataTable, string AccountName = "")
        {
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                // Three cases, traced with "select * from T where A=1". The Contains check is
                // case-sensitive, so a query with only an uppercase WHERE falls through to the
                // third branch.
                if (FilterExpression != "" & cmdText.Contains("where") & !FilterExpression.ToLower().Trim().StartsWith("order by "))
                {
                    // A plain condition is joined with and, e.g. "B=2" gives "select * from T
                    // where A=1 and B=2".
                    cmdText = cmdText + " and " + FilterExpression;
                }
                else if (FilterExpression != "" & cmdText.Contains("where") & FilterExpression.ToLower().Trim().StartsWith("order by "))
                {
                    // An ORDER BY filter is appended as it stands, with no space added, so any
                    // separating space must come from FilterExpression itself.
                    cmdText = cmdText + FilterExpression;
                }
                else if (FilterExpression != "" & cmdText.Contains("where") == false)
                {
                    // No lowercase where in the query, e.g. "select * from T" with "B=2" gives
                    // "select * from T where B=2"; an ORDER BY filter also lands here as "where
                    // order by X" and is patched below.
                    cmdText = cmdText + " where " + FilterExpression;
                }

                cmdText = FilterCommand(cmdText);
                // Deletes the three letters "and", so "A=1 and order by X" becomes "A=1  order by
                // X"; IndexOf finds only the first occurrence, and this runs on FilterCommand's
                // output.
                if (cmdText.Contains("and order by")) { cmdText = cmdText.Remove(cmdText.IndexOf("and order by"), 3); }
                // Deletes the five letters "where", so "from T where order by X" becomes "from T
                // order by X".
                if (cmdText.Contains("where order by")) { cmdText = cmdText.Remove(cmdText.IndexOf("where order by"), 5); }
                // Same patch for the two-space form of the dangling where.
                if (cmdText.Contains("where  order by")) { cmdText = cmdText.Remove(cmdText.IndexOf("where  order by"), 5); }
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    using (System.Data.SqlClient.SqlDataAdapter objDa = new System.Data.SqlClient.SqlDataAdapter(objCmd))
                    {
                        objDa.Fill(objDataTable);
                    }
                }
                CloseSQLClientConnection(objCon);
            }
        }

        /// <summary>
        /// Takes no filter, returns a new table, and patches only the single-space forms of a
        /// dangling and or where in front of ORDER BY.
        /// </summary>
        System.Data.DataTable eTime_ReturnDataTable_Cloud(string cmdText, string AccountName = "")
        {
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                cmdText = FilterCommand(cmdText);
                if (cmdText.Contains("and order by")) { cmdText = cmdText.Remove(cmdText.IndexOf("and order by"), 3); }
                if (cmdText.Contains("where order by")) { cmdText = cmdText.Remove(cmdText.IndexOf("where order by"), 5); }

                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    using (System.Data.SqlClient.SqlDataAdapter objDa = new System.Data.SqlClient.SqlDataAdapter(objCmd))
                    {
                        objDa.Fill(objDataTable);
                    }
                }
                CloseSQLClientConnection(objCon);
                return objDataTable;
            }
        }

        /// <summary>
        /// The SCOPE_IDENTITY query is appended after FilterCommand has run, so only the caller's
        /// text is filtered. The batch then returns the identity created in this scope, e.g. 42 for
        /// a newly inserted row.
        /// </summary>
        int eTime_ExecuteNonQueryWithScopeIdentity_Cloud(string cmdText, string AccountName = "")
        {
            cmdText = FilterCommand(cmdText);
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                int intScopeIdentity = 0;
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText + "; SELECT SCOPE_IDENTITY()", objCon))
                {
                    objCmd.CommandTimeout = 0;
                    intScopeIdentity = Convert.ToInt32(objCmd.ExecuteScalar());
                }
                CloseSQLClientConnection(objCon);
                return intScopeIdentity;
            }
        }

        /// <summary>
        /// Runs cmdText exactly as given, without FilterCommand, and discards the affected-row
        /// count.
        /// </summary>
        void eTime_ExecuteNonQueryWithOutFilter_Cloud(string cmdText, string AccountName = "")
        {
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    objCmd.ExecuteNonQuery();
                }
                CloseSQLClientConnection(objCon);
            }
        }

        /// <summary>
        /// Joins the filter the same way as eTime_FillDataTable_Cloud, but does not patch
        /// connectors before ORDER BY, and can cap the row count.
        /// </summary>
        void eTime_FillDataTableWithMaxRecords_Cloud(string cmdText, string FilterExpression, System.Data.DataTable objDataTable, int MaxRecords, string AccountName = "")
        {
            using (System.Data.SqlClient.SqlConnection objCon = ConnctToDBSQLClient("", AccountName))
            {
                if (FilterExpression != "" & cmdText.Contains("where") & !FilterExpression.ToLower().Trim().StartsWith("order by "))
                {
                    cmdText = cmdText + " and " + FilterExpression;
                }
                else if (FilterExpression != "" & cmdText.Contains("where") & FilterExpression.ToLower().Trim().StartsWith("order by "))
                {
                    cmdText = cmdText + FilterExpression;
                }
                else if (FilterExpression != "" & cmdText.Contains("where") == false)
                {
                    cmdText = cmdText + " where " + FilterExpression;
                }
                cmdText = FilterCommand(cmdText);

                // A MaxRecords of zero means no cap.
                if (MaxRecords != 0)
                {
                    int intSelectIndex = cmdText.IndexOf("select", StringComparison.OrdinalIgnoreCase);
                    // Inserts after the first "select" found in any case, e.g. "select * from T"
                    // with 50 becomes "select top 50 * from T"; text without select is left
                    // unchanged.
                    if (intSelectIndex >= 0) { cmdText = cmdText.Insert(intSelectIndex + 6, " top " + MaxRecords.ToString()); }
                }
                using (System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand(cmdText, objCon))
                {
                    objCmd.CommandTimeout = 0;
                    using (System.Data.SqlClient.SqlDataAdapter objDa = new System.Data.SqlClient.SqlDataAdapter(objCmd))
                    {
                        objDa.Fill(objDataTable);
                    }
                }
                CloseSQLClientConnection(objCon);
            }
        }
        #endregion eTimeProject_DayTimeAttendance

        #region Common_To_Both_Databases

        /// <summary>
        /// Builds INSERT text from column-value pairs. Each column and its value are appended in
        /// the same loop pass, so they line up even though Hashtable order is unspecified.
        /// </summary>
        protected string generateInsertCommand(string TableName, Hashtable objHashtable)
        {
            string strFinalcommand = string.Empty;
            string FinalCommandPartOne = string.Empty;
            string FinalCommandPartTwo = string.Empty;
            FinalCommandPartOne = "Insert into " + TableName + "(";
            foreach (DictionaryEntry de in objHashtable)
            {
                if (de.Value == null)
                {
                    // An entry with a null value is left out entirely, so that column is omitted
                    // from the statement and gets whatever the table supplies.
                    continue;
                }
                FinalCommandPartOne += de.Key.ToString() + ",";

                bool IsDateColumn = false;
                // A column counts as a date only on an exact, case-sensitive match with a name in
                // strDateTimeFields.
                if (Array.IndexOf(strDateTimeFields, de.Key.ToString()) >= 0)
                {
                    IsDateColumn = true;
                }
                if ((DatabaseType == "MS Access" || DatabaseType == "Oracle") & IsDateColumn)
                {
                    // Date values are wrapped in # only when DatabaseType is "MS Access" or
                    // "Oracle".
                    FinalCommandPartTwo += "#" + de.Value.ToString() + "#,";
                }
                else
                {
                    // Every other value is single-quoted, numbers included, e.g. Age 30 becomes
                    // '30', giving "Insert into Emp(Name,Age) Values('Ann','30')".
                    FinalCommandPartTwo += "'" + de.Value.ToString() + "',";
                }
            }
            // Trims the trailing comma from each part. If there are no entries, or every value is
            // null, LastIndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
            FinalCommandPartOne = FinalCommandPartOne.Remove(FinalCommandPartOne.LastIndexOf(",")) + ") Values(";
            FinalCommandPartTwo = FinalCommandPartTwo.Remove(FinalCommandPartTwo.LastIndexOf(",")) + ")";

            strFinalcommand = FinalCommandPartOne + FinalCommandPartTwo;
            return strFinalcommand;
        }
        #endregion Common_To_Both_Databases
    }
}
