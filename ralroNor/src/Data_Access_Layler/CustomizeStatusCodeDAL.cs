/*
 * Stores a custom label for each main status code in CustomizeStatusCode. It reads both columns,
 * saves a label by updating the row for a main code if one exists or inserting it otherwise, and
 * deletes by main code. Each write is logged through LoggingDAL.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Data;
using System.Data.OleDb;

namespace ralroNor.Data_Access_Layler
{
    public class CustomizeStatusCodeDAL:DatabaseGlobal
    {
         LoggingDAL objLoggingManagement = new LoggingDAL();
         /// <summary>
         /// AccountName is passed only to eTime_FillDataTable; the default empty string goes
         /// through unchanged.
         /// </summary>
         public DataTable getCustomizeStatusCode(string AccountName="")
         {
             DataTable objDTable = new DataTable();
             string strSQL = "SELECT MainStatusCode,CustomStatusCode FROM CustomizeStatusCode";
             this.eTime_FillDataTable(strSQL, "",objDTable,AccountName);
             return objDTable;

         
         }
         /// <summary>
         /// Upsert in two round trips: the count decides between UPDATE and INSERT. Null inputs
         /// become empty strings and single quotes are doubled inside the literals. The log line
         /// uses the raw values.
         /// </summary>
         public void UpdateStatusCode(string MainStatusCode, string CustomStatusCode)
         {
             string strSQL = "SELECT Count(*) FROM CustomizeStatusCode where MainStatusCode='" + (MainStatusCode ?? "").Replace("'", "''") + "'";
             if (Convert.ToInt32(eTime_ExecuteScalar(strSQL, "")) > 0)
             {
                 strSQL = "Update CustomizeStatusCode set CustomStatusCode='" + (CustomStatusCode ?? "").Replace("'", "''") + "' where MainStatusCode='" + (MainStatusCode ?? "").Replace("'", "''") + "'";
             }
             else
             {
                 strSQL = "insert into CustomizeStatusCode(CustomStatusCode,MainStatusCode) values('" + (CustomStatusCode ?? "").Replace("'", "''") + "','" + (MainStatusCode ?? "").Replace("'", "''") + "')";
             }
             this.eTime_ExecuteNonQuery(strSQL, "");
             objLoggingManagement.InserLog(" Added/Update CustomizeStatusCode -" + CustomStatusCode + " MainStatusCode-" + MainStatusCode, "0", "0");
         }
         /// <summary>
         /// Removes every row with this main code; zero matches is not an error.
         /// </summary>
         public void DeleteCustomizeStatusCode(string MainStatusCode)
         {
             string strSQL = "Delete FROM CustomizeStatusCode where MainStatusCode='" + (MainStatusCode ?? "").Replace("'", "''") + "'";
             this.eTime_ExecuteNonQuery(strSQL, "");
             objLoggingManagement.InserLog(" Delete CustomizeStatusCode -" + MainStatusCode, "0", "0");
         }

    }
}
