/*
 * Maintains shift groups in ShiftGroups. It validates and then inserts or updates from a Hashtable
 * of column values, deletes only when no employee refers to the group, reads one group with its
 * ShiftIds split into a list, and looks up an id by code. Add/edit and delete first call
 * AttendanceLogDAL.UpdateAttendanceEntryForMasterChanges. Successful writes are logged through
 * LoggingDAL, and outcomes are returned as message strings.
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
    public class ShiftGroupDAL : DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// The attendance update runs even if validation then rejects the input. A ShiftGroupId
        /// above zero means edit with the caller's FilterExpression; otherwise a new row is
        /// inserted. The id key is removed from the caller's Hashtable so it is not written as a
        /// column.
        /// </summary>
        public string AddorEditShiftGroup(Hashtable objHashtable, string FilterExpression)
        {
            AttendanceLogDAL obAttendanceLogDAL = new AttendanceLogDAL();
            obAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();

            string Validation = this.validateShiftGroup(objHashtable);
            string sSQLCommandText = "";
            if (Validation == "")
            {
                if (Convert.ToInt32(objHashtable["ShiftGroupId"]) > 0)
                {
                    objHashtable.Remove("ShiftGroupId");
                    sSQLCommandText = this.generateUpdateCommand("ShiftGroups", objHashtable, FilterExpression);
                    this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                    objLoggingManagement.InserLog(" Upadated ShiftGroups -" + objHashtable["ShiftGroupCode"].ToString(), "0", "0");
                    return "ShiftGroup Updated Successfully.";
                }
                else
                {
                    objHashtable.Remove("ShiftGroupId");
                    sSQLCommandText = this.generateInsertCommand("ShiftGroups", objHashtable);
                    this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                    objLoggingManagement.InserLog(" Added ShiftGroups -" + objHashtable["ShiftGroupCode"].ToString(), "0", "0");
                    return "ShiftGroup Added Successfully.";
                }
            }
            return Validation;
        }
        /// <summary>
        /// ShiftGroupCode and ShiftGroupName are required keys; only the name's trimmed length is
        /// capped, at 50 characters. The duplicate check is on ShiftGroupCode and excludes the
        /// group's own id, so for a new group (id 0) any row with that code fails it.
        /// </summary>
        public string validateShiftGroup(Hashtable objHashtable)
        {
            if (objHashtable["ShiftGroupCode"].ToString().Trim() == "")
            {
                return "Please enter the Shift Group Code.";
            }

            if (objHashtable["ShiftGroupName"].ToString().Trim() == "")
            {
                return "Please enter the Shift Group Name.";
            }

            if (objHashtable["ShiftGroupName"].ToString().Trim().Length > 50)
            {
                return "Please enter the ShiftGroup Name with less than 50 character.";
            }

            string strSQL = "SELECT Count(*) from ShiftGroups where ShiftGroupCode='" + objHashtable["ShiftGroupCode"].ToString().Replace("'", "''") + "' and ShiftGroupId<>" + Convert.ToInt32(objHashtable["ShiftGroupId"]).ToString();

            if (Convert.ToInt32(eTime_ExecuteScalar(strSQL, "")) > 0)
            {
                return "ShiftGroup Name is already exists";
            }
            return "";
        }

        /// <summary>
        /// Any employee row with this ShiftGroupId blocks the delete, whatever its RecordStatus,
        /// unlike the check in MultiShiftGroupDAL.
        /// </summary>
        public string DeleteShiftGroup(int ShiftGroupId)
        {
            AttendanceLogDAL obAttendanceLogDAL = new AttendanceLogDAL();
            obAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();

            string sSQL = "SELECT Count(*) from Employees where ShiftGroupId=" + ShiftGroupId;
            string sSQLCommandText = "Delete from ShiftGroups where ShiftGroupId=" + ShiftGroupId;
            if (Convert.ToInt32(eTime_ExecuteScalar(sSQL,"")) > 0)
            {
                return "Employees exists in this ShiftGroup, You can not delete";
            }
            else
            {
                this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                objLoggingManagement.InserLog(" Deleted ShiftGroups -" + ShiftGroupId.ToString(), "0", "0");
                return "ShiftGroup Deleted Successfully.";
            }
        }

        /// <summary>
        /// An unknown id yields an empty object whose ShiftGroupId is not set. ShiftIds 2,,4
        /// becomes the list 2 and 4. ShiftIdList is only assigned when ShiftIds has non-blank text.
        /// </summary>
        public ShiftGroup GetShiftGroupDetails(int ShiftGroupId)
        {
            ShiftGroup objShiftGroup = new ShiftGroup();
            string sSQLCommandText = "select * from ShiftGroups where ShiftGroupId="+ShiftGroupId;
            DataTable objDataTable = this.eTime_ReturnDataTable(sSQLCommandText, "");
            if (objDataTable.Rows.Count > 0)
            {
                objShiftGroup.ShiftGroupCode = objDataTable.Rows[0]["ShiftGroupCode"].ToString();
                objShiftGroup.ShiftGroupName = objDataTable.Rows[0]["ShiftGroupName"].ToString();
                objShiftGroup.Description = objDataTable.Rows[0]["Description"].ToString();

                objShiftGroup.ShiftIds = objDataTable.Rows[0]["ShiftIds"].ToString();
                if (!string.IsNullOrWhiteSpace(objShiftGroup.ShiftIds))
                {
                    objShiftGroup.ShiftIdList = new List<string>();

                    foreach (string ShiftId in objShiftGroup.ShiftIds.Split(','))
                    {
                        if (!string.IsNullOrWhiteSpace(ShiftId))
                        {
                            objShiftGroup.ShiftIdList.Add(ShiftId);
                        }
                    }
                }
            }
            objDataTable.Dispose();
            return objShiftGroup;
        }
        /// <summary>
        /// Returns the ShiftGroupId stored for a code; a null code searches for the empty string.
        /// </summary>
        public int GetShiftGroupCodeByHolidayGroupId(string ShiftGroupCode)
        {
            string strSQL = "select ShiftGroupId from ShiftGroups where ShiftGroupCode='" + (ShiftGroupCode ?? "").Replace("'", "''") + "'";
            return this.eTime_ExecuteScalarInt(strSQL, "");
        }
    }
}
