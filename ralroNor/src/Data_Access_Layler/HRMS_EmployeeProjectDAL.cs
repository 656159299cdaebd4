/*
 * Saves and removes employee-to-project assignment rows in HRMS_EmployeeProject, writing a log
 * entry through LoggingDAL after each change. AddEmployeeProject chooses update or insert from the
 * EmployeeProjectId key. On insert it first checks that the same employee and project pair is not
 * already stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// HRMS_EmployeeProjectDAL deals with CRD operation of Employee Project
    /// </summary>
    public class HRMS_EmployeeProjectDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// AddEmployeeProject Function is used to Add Project to Employee
        /// </summary>
        /// <param name="objHashtable">Hashtable object with employee project details</param>
        /// <param name="FilterExpression">Filter Expression</param>
        /// <returns>String</returns>
        public string AddEmployeeProject(Hashtable objHashtable, string FilterExpression)
        {
            LoggingDAL objLoggingManagement = new LoggingDAL();

            string strSQLQuery = "";

            // A positive EmployeeProjectId selects the update path, which uses the caller's
            // FilterExpression as the row condition and runs no duplicate check. Zero, a negative
            // value or a missing key (Convert.ToInt32 of null gives 0) selects insert.
            if (Convert.ToInt32(objHashtable["EmployeeProjectId"]) > 0)
            {
                // The id key is removed from the caller's Hashtable before the command is built,
                // so the table is changed for the caller too.
                objHashtable.Remove("EmployeeProjectId");
                strSQLQuery = generateUpdateCommand("HRMS_EmployeeProject", objHashtable, FilterExpression);
                eTime_ExecuteNonQuery(strSQLQuery);
                objLoggingManagement.InserLog("Project " + objHashtable["ProjectId"].ToString() + " Added to Employee  - " + objHashtable["EmployeeId"].ToString().Trim(), "0", "0");
                return "Project Saved Successfully.";
            }
            else
            {

                // Counts rows already holding this EmployeeId and ProjectId pair; EmployeeId is
                // converted as a 64-bit value and ProjectId as a 32-bit one.
                strSQLQuery = "SELECT COUNT(*) FROM HRMS_EmployeeProject WHERE EmployeeId=" + Convert.ToInt64(objHashtable["EmployeeId"]).ToString() + " AND ProjectId=" + Convert.ToInt32(objHashtable["ProjectId"]).ToString();
                int iExist = eTime_ExecuteScalarInt(strSQLQuery);
                if (iExist == 0)
                {
                    objHashtable.Remove("EmployeeProjectId");
                    strSQLQuery = generateInsertCommand("HRMS_EmployeeProject", objHashtable);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    objLoggingManagement.InserLog("Project " + objHashtable["ProjectId"].ToString() + " Updated to Employee  - " + objHashtable["EmployeeId"].ToString().Trim(), "0", "0");
                }

                // Returned whether or not a row was inserted, so an existing pair gets the same
                // success message with nothing written.
                return "Project Saved Successfully.";
            }

        }

        /// <summary>
        /// DeleteEmployeeProject Function is used to Delete Employee Project
        /// </summary>
        /// <param name="EmployeeProjectId">ID of employee project</param>
        /// <returns>String</returns>
        public string DeleteEmployeeProject(int EmployeeProjectId)
        {
            LoggingDAL objLoggingManagement = new LoggingDAL();
            string strSQLQuery = "DELETE FROM HRMS_EmployeeProject WHERE EmployeeProjectId=" + EmployeeProjectId.ToString();
            eTime_ExecuteNonQuery(strSQLQuery);
            objLoggingManagement.InserLog("Employee Project Deleted - " + EmployeeProjectId.ToString(), "0", "0");
            return "Project Saved Successfully.";
        }

    }
}
