/*
 * Maintains multi-shift groups in MultiShiftGroups. It validates short and full names, inserts or
 * updates from a Hashtable of column values, deletes only when no employee with RecordStatus=1
 * uses the group, and reads a group with its comma-separated shift ids split into a list. Unlike
 * HolidayGroupDAL and ShiftGroupDAL, it does not call AttendanceLogDAL before writes. Writes are
 * logged through LoggingDAL, and outcomes come back as message strings.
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
    public class MultiShiftGroupDAL : DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// An id above zero edits through FilterExpression; otherwise a new row is inserted. Both
        /// paths return the same message. The id key is removed from the caller's Hashtable first
        /// so it is not written as a column.
        /// </summary>
        public string AddorEditMultiShiftGroup(Hashtable objHashtable, string FilterExpression)
        {
            string Validation = this.validateMultiShiftGroup(objHashtable);
            string sSQLCommandText = "";
            if (Validation == "")
            {
                if (Convert.ToInt32(objHashtable["MultiShiftGroupId"]) > 0)
                {
                    objHashtable.Remove("MultiShiftGroupId");
                    sSQLCommandText = this.generateUpdateCommand("MultiShiftGroups", objHashtable, FilterExpression);
                    this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                    objLoggingManagement.InserLog("Modified  MultiShiftGroup for  -" + objHashtable["MultiShiftGroupSName"].ToString(), "0", "0");
                    return "MultiShiftGroup Saved Successfully.";
                }
                else
                {
                    objHashtable.Remove("MultiShiftGroupId");
                    sSQLCommandText = this.generateInsertCommand("MultiShiftGroups", objHashtable);
                    this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                    objLoggingManagement.InserLog("Added  MultiShiftGroup for  -" + objHashtable["MultiShiftGroupSName"].ToString(), "0", "0");
                   
                    return "MultiShiftGroup Saved Successfully.";
                }
            }
            return Validation;
        }
        /// <summary>
        /// Checks the short name, then the full name, each for blank and for more than 50 trimmed
        /// characters, returning the first failure. Both keys must be present or ToString throws.
        /// Uniqueness covers the short name only and excludes the group's own id, so a new group
        /// (id 0) is compared with every row.
        /// </summary>
        public string validateMultiShiftGroup(Hashtable objHashtable)
        {
            if (objHashtable["MultiShiftGroupSName"].ToString().Trim() == "")
            {
                return "Please enter the MultiShiftGroup Short name.";
            }

            if (objHashtable["MultiShiftGroupSName"].ToString().Trim().Length > 50)
            {
                return "Please enter the MultiShiftGroup Short name with less than 50 character.";
            }
            if (objHashtable["MultiShiftGroupFName"].ToString().Trim() == "")
            {
                return "Please enter the MultiShiftGroup full name.";
            }

            if (objHashtable["MultiShiftGroupFName"].ToString().Trim().Length > 50)
            {
                return "Please enter the MultiShiftGroup full name with less than 50 character.";
            }

            string strSQL = "SELECT Count(*) from MultiShiftGroups where MultiShiftGroupSName='" + objHashtable["MultiShiftGroupSName"].ToString().Replace("'", "''") + "' and MultiShiftGroupId<>" + Convert.ToInt32(objHashtable["MultiShiftGroupId"]).ToString();

            if (Convert.ToInt32(eTime_ExecuteScalar(strSQL, "")) > 0)
            {
                return "MultiShiftGroup Name is already exists";
            }
            return "";
        }

        /// <summary>
        /// Only employees with RecordStatus=1 block the delete; other rows still pointing at the
        /// group do not. The log entry does not include the id.
        /// </summary>
        public string DeleteMultiShiftGroup(int MultiShiftGroupId)
        {
            string sSQL = "SELECT Count(*) from Employees where MultiShiftGroupId=" + MultiShiftGroupId+" and RecordStatus=1";
            string sSQLCommandText = "Delete from MultiShiftGroups where MultiShiftGroupId=" + MultiShiftGroupId;
            if (Convert.ToInt32(eTime_ExecuteScalar(sSQL, "")) > 0)
            {
                return "Employees exists in this MultiShiftGroup, You can not delete";
            }
            else
            {
                this.eTime_ExecuteNonQuery(sSQLCommandText, "");
                objLoggingManagement.InserLog("Deleted MultiShiftGroup  " , "0", "0");

                return "MultiShiftGroup Deleted Successfully.";
            }
        }

        /// <summary>
        /// Returns an empty object when no row matches. ShiftIds 3,,7, becomes the list 3 and 7,
        /// because blank pieces are dropped. Spaces around an id are kept, so " 5" stays " 5".
        /// MultiShiftListIds is only assigned when ShiftIds has non-blank text.
        /// </summary>
        public MultiShiftGroup GetMultiShiftGroupDetails(int MultiShiftGroupId)
        {
            MultiShiftGroup objMultiShiftGroup = new MultiShiftGroup();
            string sSQLCommandText = "select * from MultiShiftGroups where MultiShiftGroupId=" + MultiShiftGroupId;
            DataTable objDataTable = this.eTime_ReturnDataTable(sSQLCommandText, "");
            if (objDataTable.Rows.Count > 0)
            {
                objMultiShiftGroup.MultiShiftGroupId = Convert.ToInt32(objDataTable.Rows[0]["MultiShiftGroupID"]);
                objMultiShiftGroup.ShiftIds = objDataTable.Rows[0]["ShiftIds"].ToString();
                objMultiShiftGroup.MultiShiftGroupSName = objDataTable.Rows[0]["MultiShiftGroupSName"].ToString();
                objMultiShiftGroup.MultiShiftGroupFName = objDataTable.Rows[0]["MultiShiftGroupFName"].ToString();
                if (!string.IsNullOrWhiteSpace(objMultiShiftGroup.ShiftIds))
                {
                    objMultiShiftGroup.MultiShiftListIds = new List<string>();

                    foreach (string ShiftId in objMultiShiftGroup.ShiftIds.Split(','))
                    {
                        if (!string.IsNullOrWhiteSpace(ShiftId))
                        {
                            objMultiShiftGroup.MultiShiftListIds.Add(ShiftId);
                        }
                    }
                }
            }
            objDataTable.Dispose();
            return objMultiShiftGroup;
        }
        /// <summary>
        /// Counts employees in the group with RecordStatus=1 and Status 'Working'. A non-numeric id
        /// throws FormatException from Convert.ToInt32.
        /// </summary>
        public int getEmployeeCountMultiShiftGroupWise(string MultiShiftGroupId)
        {
            string strSQL = "select count(*) from Employees where MultiShiftGroupId=" + Convert.ToInt32(MultiShiftGroupId).ToString() + " and RecordStatus=1 and Status='Working'";
            return Convert.ToInt32(eTime_ExecuteScalar(strSQL, ""));
            
        }
    }
}
