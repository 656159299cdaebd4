/*
 * Manages department records and reads document-template mail headers through the SQL helpers
 * inherited from DatabaseGlobal. Saving a department runs validateDepartment first, and only then
 * builds an insert or update from the caller's Hashtable. Each department write that succeeds is
 * recorded through the LoggingDAL held in objLoggingManagement. Deletion is a soft delete that
 * renames the row and clears RecordStatus, which keeps the name check in validateDepartment from
 * colliding with removed departments. Reads return a Department object or a list of active ids,
 * and a missing row yields an empty Department rather than null.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using ralroNor.ClassObj;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public class DocumentTemplateDAL : DatabaseGlobal
    {
        /// <summary>
        /// Shared audit logger; each department add, update or delete that succeeds writes one
        /// entry through it.
        /// </summary>
        LoggingDAL objLoggingManagement = new LoggingDAL();


        #region Deparment 

        /// <summary>
        /// Expects the Hashtable to hold DepartmentId, DepartmentSName and DepartmentFName. A
        /// DepartmentId above zero selects an update; anything else selects an insert, including a
        /// missing key, which Convert.ToInt32 turns into 0. The return value is either a validation
        /// message or a success message, so callers must compare the text.
        /// </summary>
        public string AddorEditDepartment(Hashtable objHashtable, string FilterExpression)
        {
            string str = validateDepartment(objHashtable);
            string query = "";
            if (str == "")
            {
                if (Convert.ToInt32(objHashtable["DepartmentId"]) > 0)
                {
                    // DepartmentId is removed before the command is built so it is not written as
                    // a column value, leaving the caller's FilterExpression as the only row
                    // selector passed to generateUpdateCommand.
                    objHashtable.Remove("DepartmentId");
                    query = generateUpdateCommand("Departments", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(query, "");
                    objLoggingManagement.InserLog(" Update Departments-" + objHashtable["DepartmentSName"].ToString());
                    return "Department Updated Successfully.";
                }
                else
                {
                    objHashtable.Remove("DepartmentId");
                    query = generateInsertCommand("Departments", objHashtable);
                    eTime_ExecuteNonQuery(query, "");
                    objLoggingManagement.InserLog(" Added New Record in  Departments -" + objHashtable["DepartmentSName"].ToString());
                    return "Department Added Successfully.";
                }

            }
            else
                return str;
        }

        /// <summary>
        /// Checks run in order and the first failure wins: empty short name, empty full name, short
        /// name over 50 characters after trimming, then a duplicate short name. A missing name key
        /// makes ToString throw on null.
        /// </summary>
        public string validateDepartment(Hashtable objHashtable)
        {
            if (objHashtable["DepartmentSName"].ToString().Trim() == "")
            {
                return "Please enter the Department name.";
            }
            if (objHashtable["DepartmentFName"].ToString().Trim() == "")
            {
                return "Please enter the Department Full Name.";
            }
            if (objHashtable["DepartmentSName"].ToString().Trim().Length > 50)
            {
                return "Please enter the Department name with less than 50 character.";
            }
            // The count excludes the row being edited by its DepartmentId. A new department passes
            // id 0, so it is compared against every row, soft-deleted ones included.
            string strQuery = "SELECT Count(*) from Departments where DepartmentSName='" + objHashtable["DepartmentSName"].ToString().Replace("'", "''") + "' and DepartmentId<>" + Convert.ToInt32(objHashtable["DepartmentId"]);
            if (Convert.ToInt32(eTime_ExecuteScalar(strQuery, "")) > 0)
            {
                return "Department Name is already exists";
            }
            return "";
        }
        /// <summary>
        /// Refuses deletion while any DepartmentShifts row references the department, whatever its
        /// status, or while any employee with RecordStatus=1 belongs to it; otherwise it
        /// soft-deletes the department.
        /// </summary>
        public string DeleteDepartment(int DepartmentId)
        {
            string strQuery3 = "SELECT Count(*) from DepartmentShifts where DepartmentId=" + DepartmentId.ToString();
            string strQuery4 = "SELECT Count(*) from Employees where DepartmentId=" + DepartmentId.ToString()+ " and RecordStatus=1";
            // Prefixing the short name with Del_ frees the name for reuse: after deleting Sales
            // the row reads Del_Sales, so a new Sales passes the duplicate check, which counts all
            // rows.
            string strQuery = "Update Departments set DepartmentSName='Del_'+DepartmentSName, RecordStatus=0 where DepartmentId=" + DepartmentId.ToString();

            if (Convert.ToInt32(eTime_ExecuteScalar(strQuery3, "")) > 0)
            {
                return "Department shifts exists in this department, You can not delete";
            }

            if (Convert.ToInt32(eTime_ExecuteScalar(strQuery4, "")) > 0)
            {
                return "Employee exists in this department, You can not delete";
            }

            eTime_ExecuteNonQuery(strQuery, "");
            objLoggingManagement.InserLog("Department Deleted -" + DepartmentId.ToString());
            return "Department Deleted Successfully.";
        }
        /// <summary>
        /// Only the two names and Description are copied; when no row matches, the returned
        /// Department keeps its default values.
        /// </summary>
        public Department GetDepartmentDetails(int DepartmentId)
        {
            Department objDepartment = new Department();
            string query = "select * from Departments where DepartmentId=" + DepartmentId.ToString() + "";
            DataTable dtDepartments = eTime_ReturnDataTable(query, "");
            if (dtDepartments.Rows.Count > 0)
            {
                objDepartment.DepartmentFName = dtDepartments.Rows[0]["DepartmentFName"].ToString();
                objDepartment.DepartmentSName = dtDepartments.Rows[0]["DepartmentSName"].ToString();
                objDepartment.Description = dtDepartments.Rows[0]["Description"].ToString(); 
            }
            dtDepartments.Dispose();
            return objDepartment;
        }

        /// <summary>
        /// Returns the ids of active departments (RecordStatus=1) as strings, in the order the
        /// query yields them; an empty table gives an empty list.
        /// </summary>
        public IList<string> GetDistinctDepartmentIds()
        {
            IList<string> objList = new List<string>();

            string query = string.Empty;

            query = "select DepartmentId from Departments where RecordStatus=1";

            DataTable dtDepartments = eTime_ReturnDataTable(query, "");

            foreach(DataRow dr in dtDepartments.Rows)
            {
                objList.Add(dr["DepartmentId"].ToString());
            }
            dtDepartments.Dispose();
            return objList;
        }
        #endregion

        #region Document Template - Email, SMS 
        /// <summary>
        /// Reads one template's mail header by id through eTime_ExecuteScalarStr.
        /// </summary>
        public string GetDocumentTemplateMailHeaderByDocumentTemplateId(int DocumentTemplateId)
        {
            string query = "Select DocumentTemplateMailHeader from HRMS_DocumentTemplate where DocumentTemplateId=" + DocumentTemplateId.ToString();
            return eTime_ExecuteScalarStr(query, "");
        }
        #endregion

    }
}
