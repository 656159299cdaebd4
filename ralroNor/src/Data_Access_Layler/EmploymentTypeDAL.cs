/*
 * Maintains employment type records through the DatabaseGlobal query helpers: validate, then
 * insert or update, look up by id or code, and delete. Saves take a Hashtable of column values
 * keyed by column name. A positive EmploymentTypeId selects update, and that key is removed before
 * the command is generated. Saves and deletes write audit entries through one LoggingDAL per
 * instance. A type is deleted only when no employee with RecordStatus=1 refers to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using eTimeMate;


namespace ralroNor.Data_Access_Layler
{
    public class EmploymentTypeDAL : DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();
      

        /// <summary>
        /// Returns the first validation message, or a success text after the command and log entry.
        /// The caller's Hashtable loses EmploymentTypeId in both branches.
        /// </summary>
        public string AddorEditEmploymentType(Hashtable objHashtable, string FilterExpression)
        {
            string RetValue = validateEmploymentType(objHashtable);
            string strCmd = "";
            if (RetValue == "")
            {
                // A null or missing id converts to 0 and inserts, while any positive id updates
                // the rows matched by FilterExpression.
                if (Convert.ToInt32(objHashtable["EmploymentTypeId"]) > 0)
                {
                    // Removed after validation on purpose, because validateEmploymentType needs
                    // the id to exclude the edited row from the duplicate check.
                    objHashtable.Remove("EmploymentTypeId");
                    strCmd = generateUpdateCommand("EmploymentType", objHashtable, FilterExpression);
                   eTime_ExecuteNonQuery(strCmd, "");
                   objLoggingManagement.InserLog(" EmploymentType Updated -" + objHashtable["EmploymentTypeName"].ToString(), "0", "0");
                   return "Employment Type Updated Successfully.";
                }
                else
                {
                    objHashtable.Remove("EmploymentTypeId");
                    strCmd = generateInsertCommand("EmploymentType", objHashtable);
                    eTime_ExecuteNonQuery(strCmd, "");
                    objLoggingManagement.InserLog(" EmploymentType Inserted -" + objHashtable["EmploymentTypeName"].ToString(), "0", "0");
                    return "Employment Type Saved Successfully.";
                }
            }
            else
            {
                return RetValue;
            }
        }

        /// <summary>
        /// The name is checked first, then the code, then code uniqueness, and the first failure is
        /// returned. Missing keys make ToString throw NullReferenceException.
        /// </summary>
        public string validateEmploymentType(System.Collections.Hashtable objHashtable)
        {
            if (objHashtable["EmploymentTypeName"].ToString().Trim() == "")
            {
                return "Please enter the EmploymentTypeName.";
            }
            if (objHashtable["EmploymentTypeCode"].ToString().Trim() == "")
            {
                return "Please enter the Employment Type Code.";
            }
                // Counts other rows with the same code. For example, editing id 3 with code FT
                // ignores row 3 itself, and an insert with id 0 counts all rows that have FT.
                string strSQL = "SELECT Count(*) from EmploymentType where EmploymentTypeCode='" + objHashtable["EmploymentTypeCode"].ToString().Replace("'", "''") + "' and EmploymentTypeId<>" + Convert.ToInt32(objHashtable["EmploymentTypeId"]);
                if (Convert.ToInt32(eTime_ExecuteScalar(strSQL, "")) > 0)
                {
                    return "Employment Type Code is already exists";

                }

            return "";

        }

        /// <summary>
        /// Blocks the delete while any employee with RecordStatus=1 has this type, and in that case
        /// returns the failure text without touching the table.
        /// </summary>
        public string DeleteEmploymentType(int EmploymentTypeId)
        {
            string retValue = string.Empty;
            // The id is compared as quoted text against the Employees.EmployementType column,
            // spelled as in the schema.
            string strSQl = "SELECT Count(*) from Employees where EmployementType='" + EmploymentTypeId +"' and RecordStatus=1";
            if (this.eTime_ExecuteScalarInt(strSQl, "") == 0)
            {
                string strCmd = "Delete from EmploymentType where EmploymentTypeId=" + EmploymentTypeId;
                eTime_ExecuteNonQuery(strCmd, "");
                    objLoggingManagement.InserLog(" EmploymentType Deleted.", "0", "0");
                    retValue = "EmploymentType Deleted Successfully.";
            }
            else
            {
                retValue = "Deleted Failed. Its already Assigned to Some Employee";
            }
            return retValue;
        }

        /// <summary>
        /// When no row exists, the newly constructed EmploymentType is returned with nothing copied
        /// from the table.
        /// </summary>
        public ClassObj.EmploymentType GetstrSQLEmploymentTypeDetails(int EmploymentTypeId)
        {
            ClassObj.EmploymentType objEmploymentType = new ClassObj.EmploymentType();
            string strSQL = "select * from EmploymentType where EmploymentTypeId=" + EmploymentTypeId;

            var dt = eTime_ReturnDataTable(strSQL, "");

            if (dt.Rows.Count > 0)
            {
                objEmploymentType.EmploymentTypeId = Convert.ToInt32(dt.Rows[0]["EmploymentTypeId"].ToString());
                objEmploymentType.EmploymentTypeCode = dt.Rows[0]["EmploymentTypeCode"].ToString();
                objEmploymentType.EmploymentTypeName = dt.Rows[0]["EmploymentTypeName"].ToString();
            }

                dt.Dispose();

            return objEmploymentType;
        }

        /// <summary>
        /// Takes the id as text and returns the EmploymentTypeCode. Blank input gives "", and
        /// non-numeric text throws FormatException.
        /// </summary>
        public string GetEmploymentTypeByName(string  EmploymentTypeId)
        {
            if (!string.IsNullOrWhiteSpace(EmploymentTypeId))
            {
                string strSQL = "SELECT EmploymentTypeCode from EmploymentType where EmploymentTypeId=" + Convert.ToInt32(EmploymentTypeId);
                return eTime_ExecuteScalarStr(strSQL, "");
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Looks up by code, not by name. A null code becomes "" and single quotes are doubled.
        /// </summary>
        public int GetEmploymentTypeIdByName(string EmploymentTypeCode)
        {
            string strSQL = "SELECT EmploymentTypeId from EmploymentType where EmploymentTypeCode='" + (EmploymentTypeCode ?? "").Replace("'", "''") + "'";
            return eTime_ExecuteScalarInt(strSQL, "");
        }
        /// <summary>
        /// Returns all EmploymentType rows in a fresh DataTable.
        /// </summary>
        public DataTable GetEmploymentType()
        {
            DataTable dtEmploymentType = new DataTable();
            string strSQL = "SELECT * from EmploymentType";
            eTime_FillDataTable(strSQL, "", dtEmploymentType, "");
            return dtEmploymentType;
            
        }
    }
}
