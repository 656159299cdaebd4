/*
 * Maintains rows of the Departments table by building SQL text from a Hashtable of column values
 * and running it through inherited helpers. AddorEditDepartment first calls validateDepartment;
 * the insert or update runs only when that returns an empty string, otherwise its message is
 * returned. DeleteDepartment refuses while shifts or employees reference the department, and
 * otherwise marks the row instead of removing it.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public class DepartmentDAL : DatabaseGlobal
    {

        /// <summary>
        /// To add or edit Department
        /// </summary>
        public string AddorEditDepartment(Hashtable objHashtable, string FilterExpression)
        {
            string returnString = validateDepartment(objHashtable);

            string SQLCommand = "";
            if (returnString == "")
            {
                // An id above zero selects the update path; a missing key converts to 0 and falls
                // to insert.
                if (Convert.ToInt16(objHashtable["DepartmentId"]) > 0)
                {
                    // Removed so the id is not among the columns handed to the command builder;
                    // the updated row is chosen by FilterExpression.
                    objHashtable.Remove("DepartmentId");
                    SQLCommand = generateUpdateCommand("Departments", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(SQLCommand, "");
                    return ("Department Updated Successfully.");
                }
                else
                {
                    objHashtable.Remove("DepartmentId");
                    SQLCommand = generateInsertCommand("Departments", objHashtable);
                    eTime_ExecuteNonQuery(SQLCommand, ""); 
                    return ("Department Added Successfully.");
                }
            }
            else
                return (returnString);

        }


        /// <summary>
        /// To validate
        /// </summary>
        public string validateDepartment(Hashtable objHashtable)
        {
            if (objHashtable["DepartmentSName"].ToString().Trim() == "")
                return ("Please enter the Department name.");
            if (objHashtable["DepartmentFName"].ToString().Trim() == "")
                return ("Please enter the Department Full Name.");
            // Measured after trimming, so a 50-character name passes and 51 fails.
            if (objHashtable["DepartmentSName"].ToString().Trim().Length > 50)
                return ("Please enter the Department name with less than 50 character.");

            // Quotes are doubled so a name containing an apostrophe stays inside the literal.
            // Excluding the current DepartmentId lets an edit keep its own name without counting
            // as a duplicate.
            string SQLCommand = "SELECT Count(*) from Departments " +
                "where DepartmentSName='" + objHashtable["DepartmentSName"].ToString().Replace("'", "''") +
                "' and DepartmentId<>" + Convert.ToInt32(objHashtable["DepartmentId"]).ToString();

            if (Convert.ToInt16(eTime_ExecuteScalar(SQLCommand, "")) > 0)
                return ("Department Name is already exists");
            else
                return ("");
        }





        /// <summary>
        /// To delete Department
        /// </summary>
        public string DeleteDepartment(int DepartmentId)
        {
            string SQLCommand = "SELECT Count(*) from DepartmentShifts where DepartmentId=" + DepartmentId.ToString();
            string SQLCommand1 = "SELECT Count(*) from Employees where DepartmentId=" + DepartmentId.ToString();
            // The Del_ prefix changes the stored name, so the uniqueness check no longer matches
            // it and the name can be reused.
            string SQLCommand2 = "Update Departments set DepartmentSName='Del_'+DepartmentSName, RecordStatus=0 " +
                    "where DepartmentId=" + DepartmentId.ToString();
            // Shifts are checked before employees, so that message wins when both exist.
            if (Convert.ToInt16(eTime_ExecuteScalar(SQLCommand, "")) > 0)
                return ("Department shifts exists in this department, You can not delete");
            else if (Convert.ToInt16(eTime_ExecuteScalar(SQLCommand1, "")) > 0)
                return ("Employee exists in this department, You can not delete");
            else
            {
                eTime_ExecuteNonQuery(SQLCommand2, "");
                return ("Department Deleted Successfully.");
            }
        }


    }
}
