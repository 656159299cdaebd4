/*
 * Maintains holiday groups in HolidayGroups. It validates and then inserts or updates from a
 * Hashtable of column values, deletes only when no holiday or employee refers to the group, and
 * reads one group or looks up an id by code. Add/edit and delete first call
 * AttendanceLogDAL.UpdateAttendanceEntryForMasterChanges, and each successful write is logged
 * through LoggingDAL. Outcomes come back as user-facing message strings.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace ralroNor.Data_Access_Layler
{
    public class HolidayGroupDAL:DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// The attendance update runs before validation, so it happens even when the input is
        /// rejected. A HolidayGroupId above zero means edit, with the caller's FilterExpression as
        /// the condition; zero, negative or missing means insert. The id key is removed from the
        /// caller's Hashtable so it is not written as a column, which changes the table the caller
        /// passed in.
        /// </summary>
        public string AddorEditHolidayGroup(Hashtable objHashtable, string FilterExpression)
        {
            AttendanceLogDAL obAttendanceLogDAL = new AttendanceLogDAL();
            obAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();

            string Validation = this.validateHolidayGroup(objHashtable);
            string sSQLCommandText = "";
            if (Validation == "")
            {
                if (Convert.ToInt32(objHashtable["HolidayGroupId"]) > 0)
                {
                    objHashtable.Remove("HolidayGroupId");
                    sSQLCommandText = this.generateUpdateCommand("HolidayGroups", objHashtable, FilterExpression);
                    this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                    objLoggingManagement.InserLog("Modified HolidayGroup -" + objHashtable["HolidayGroupCode"].ToString(), "0", "0");
                    return "HolidayGroup Updated Successfully.";
                }
                else
                {
                    objHashtable.Remove("HolidayGroupId");
                    sSQLCommandText = this.generateInsertCommand("HolidayGroups", objHashtable);
                    this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                    objLoggingManagement.InserLog("Added New HolidayGroup -" + objHashtable["HolidayGroupCode"].ToString(), "0", "0");
                    return "HolidayGroup Added Successfully.";
                }
            }
            return Validation;
        }
        /// <summary>
        /// Returns the first failing message, or empty for valid input. HolidayGroupCode and
        /// HolidayGroupName must be present as keys, since ToString on a missing entry throws. A
        /// trimmed name of exactly 50 characters passes and 51 fails; the code's length is not
        /// checked.
        /// </summary>
        public string validateHolidayGroup(Hashtable objHashtable)
        {
            if (objHashtable["HolidayGroupCode"].ToString().Trim() == "")
            {
                return "Please enter the Holiday Group Code.";
            }

            if (objHashtable["HolidayGroupName"].ToString().Trim() == "")
            {
                return "Please enter the Holiday Group Name.";
            }

            if (objHashtable["HolidayGroupName"].ToString().Trim().Length > 50)
            {
                return "Please enter the HolidayGroup Name with less than 50 character.";
            }

            // Excludes the group's own row, so an edit that keeps its code passes. For a new
            // group, or a missing id, the id converts to 0 and every row with that code counts.
            string strSQL = "SELECT Count(*) from HolidayGroups where HolidayGroupCode='" + objHashtable["HolidayGroupCode"].ToString().Replace("'", "''") + "' and HolidayGroupId<>" + Convert.ToInt32(objHashtable["HolidayGroupId"]).ToString();

            if (Convert.ToInt32(eTime_ExecuteScalar(strSQL, "")) > 0)
            {
                return "HolidayGroup Name is already exists";
            }
            return "";
        }

        /// <summary>
        /// Checks Holidays first, then Employees.HolidayGroup. The delete runs only when both
        /// counts are zero.
        /// </summary>
        public string DeleteHolidayGroup(int HolidayGroupId)
        {
            AttendanceLogDAL obAttendanceLogDAL = new AttendanceLogDAL();
            obAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();

            string sSQL = "SELECT Count(*) from Holidays where HolidayGroupId=" + HolidayGroupId;
            string sSQL1 = "SELECT Count(*) from Employees where HolidayGroup=" + HolidayGroupId;
            string sSQLCommandText = "Delete from HolidayGroups where HolidayGroupId=" + HolidayGroupId;
            if (Convert.ToInt32(eTime_ExecuteScalar(sSQL, "")) > 0)
            {
                return "Holidays exists in this HolidayGroup, You can not delete";
            }
            else if (Convert.ToInt32(eTime_ExecuteScalar(sSQL1, "")) > 0)
            {
                return "HolidayGroup exists in Employee, You can not delete";
            }
            else
            {
                this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                objLoggingManagement.InserLog("HolidayGroup Deleted HolidayGroupId-" + HolidayGroupId.ToString(), "0", "0");
                return "HolidayGroup Deleted Successfully.";
            }
        }

        /// <summary>
        /// With no matching row an empty HolidayGroup is returned; the id itself is never set on
        /// the object.
        /// </summary>
        public HolidayGroup GetHolidayGroupDetails(int HolidayGroupId)
        {
            HolidayGroup objHolidayGroup = new HolidayGroup();
            string sSQLCommandText = "select * from HolidayGroups where HolidayGroupId="+HolidayGroupId;
            DataTable objDataTable = this.eTime_ReturnDataTable(sSQLCommandText, "");
            if (objDataTable.Rows.Count > 0)
            {
                objHolidayGroup.HolidayGroupCode = objDataTable.Rows[0]["HolidayGroupCode"].ToString();
                objHolidayGroup.HolidayGroupName = objDataTable.Rows[0]["HolidayGroupName"].ToString();
                objHolidayGroup.Description = objDataTable.Rows[0]["Description"].ToString();
            }
            objDataTable.Dispose();
            return objHolidayGroup;
        }
        /// <summary>
        /// Returns the HolidayGroupId stored for a code; a null code searches for the empty string.
        /// </summary>
        public int GetHolidayGroupCodeByHolidayGroupId(string HolidayGroupCode)
        {
            string strSQL = "select HolidayGroupId from HolidayGroups where HolidayGroupCode='" + (HolidayGroupCode ?? "").Replace("'", "''") + "'";
            return this.eTime_ExecuteScalarInt(strSQL, "");
        }
    }
}
