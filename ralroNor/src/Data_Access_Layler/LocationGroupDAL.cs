using System;
using System.Collections;
using System.Data;
using ralroNor.ClassObj;
using System.Collections.Generic;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// LocationGroupDAL deals with CRD operation of LocationGroup Master
    /// </summary>
    public class LocationGroupDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// One LoggingDAL instance is shared by every method call on this object.
        /// </summary>
        LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// AddorEditLocationGroup function is used to Add/Edit the details of LocationGroup in the database 
        /// </summary>
        /// <param name="objHashtable">object hashtable to hold the details of object</param>
        /// <param name="FilterExpression">filterexpression to hold the condition of update statemnet</param>
        /// <returns>string value with message</returns>
        public string AddorEditLocationGroup(Hashtable objHashtable, string FilterExpression)
        {
            // The attendance update runs before validation, so it runs even when the save is then
            // rejected.
            AttendanceLogDAL objAttendance = new AttendanceLogDAL();
            objAttendance.UpdateAttendanceEntryForMasterChanges();

            string strMessage = validateLocationGroup(objHashtable), strSQLQuery = "";
            // validateLocationGroup returns "" on success. Any other text is a rejection message.
            if (string.IsNullOrWhiteSpace(strMessage))
            {
                // A LocationGroupId above zero updates the row chosen by FilterExpression. Zero or
                // null inserts.
                if (Convert.ToInt32(objHashtable["LocationGroupId"]) > 0)
                {
                    // The id is removed from the caller's hashtable so it is never written as a
                    // column.
                    objHashtable.Remove("LocationGroupId");
                    strSQLQuery = generateUpdateCommand("LocationGroups", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    objLoggingManagement.InserLog(" Upadated LocationGroups -" + objHashtable["LocationGroupCode"].ToString(), "0", "0");
                    return "LocationGroup Updated Successfully.";
                }
                else
                {
                    objHashtable.Remove("LocationGroupId");
                    strSQLQuery = generateInsertCommand("LocationGroups", objHashtable);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    objLoggingManagement.InserLog(" Added LocationGroups -" + objHashtable["LocationGroupCode"].ToString(), "0", "0");
                    return "LocationGroup Added Successfully.";
                }
            }
            else
            {
                return strMessage;
            }
        }

        /// <summary>
        /// validateLocationGroup function is used to validat the details of LocationGroup in the database 
        /// </summary>
        /// <param name="objHashtable">object hashtable to hold the details of object</param>
        /// <returns>string value with message</returns>
        public string validateLocationGroup(Hashtable objHashtable)
        {
            // The code is checked before the name, so only the first failing rule is reported.
            if (objHashtable["LocationGroupCode"].ToString().Trim() == "")
            {
                return "Please enter the Location Group Code.";
            }
            if (objHashtable["LocationGroupName"].ToString().Trim() == "")
            {
                return "Please enter the Location Group Name.";
            }
            // The limit applies to the trimmed name: 50 characters pass and 51 are rejected. The
            // code has no length check here.
            if (objHashtable["LocationGroupName"].ToString().Trim().Length > 50)
            {
                return "Please enter the LocationGroup Name with less than 50 character.";
            }
            // Uniqueness is by LocationGroupCode, excluding the group's own id so an unchanged
            // re-save passes.
            string strSQLQuery = "SELECT Count(*) from LocationGroups where LocationGroupCode='" + objHashtable["LocationGroupCode"].ToString().Replace("'", "''") + "' and LocationGroupId<>" + Convert.ToInt32(objHashtable["LocationGroupId"]).ToString();
            if (Convert.ToInt32(eTime_ExecuteScalar(strSQLQuery)) > 0)
            {
                return "LocationGroup Name is already exists";
            }
            return "";
        }
        /// <summary>
        /// DeleteLocationGroup function is used to Delete the details of LocationGroup in the database 
        /// </summary>
        /// <param name="LocationGroupId">ID of the LocationGroup</param>
        /// <returns>string value with message</returns>
        public string DeleteLocationGroup(int LocationGroupId)
        {
            // The attendance update runs before the employee check, so it also runs when the
            // delete is refused.
            AttendanceLogDAL objAttendance = new AttendanceLogDAL();
            objAttendance.UpdateAttendanceEntryForMasterChanges();

            string strSQLQuery = "SELECT Count(*) from Employees where LocationGroupId=" + LocationGroupId.ToString();
            string strQuery = "Delete from LocationGroups where LocationGroupId=" + LocationGroupId.ToString();
            // Both queries are built up front, but the delete runs only when no employee
            // references this LocationGroupId.
            if (Convert.ToInt32(eTime_ExecuteScalar(strSQLQuery)) > 0)
            {
                return "Employees exists in this LocationGroup, You can not delete";
            }
            eTime_ExecuteNonQuery(strQuery);
            objLoggingManagement.InserLog(" Deleted LocationGroups -" + LocationGroupId.ToString(), "0", "0");
            return "LocationGroup Deleted Successfully.";
        }


        /// <summary>
        /// GetLocationGroupDetails function is used to get the details of LocationGroup with id
        /// </summary>
        /// <param name="LocationGroupId">ID of the LocationGroup</param>
        /// <returns>LocationGroup object with details</returns>
        public LocationGroup GetLocationGroupDetails(int LocationGroupId)
        {
            LocationGroup objLocationGroup = new LocationGroup();
            string strSQLQuery = "select * from LocationGroups where LocationGroupId=" + LocationGroupId.ToString();
            DataTable dtTable = eTime_ReturnDataTable(strSQLQuery);
            if (dtTable.Rows.Count > 0)
            {
                // ToString turns a DBNull column into an empty string.
                objLocationGroup.LocationGroupCode = dtTable.Rows[0]["LocationGroupCode"].ToString();
                objLocationGroup.LocationGroupName = dtTable.Rows[0]["LocationGroupName"].ToString();
                objLocationGroup.Description = dtTable.Rows[0]["Description"].ToString();
                objLocationGroup.LocationIds = dtTable.Rows[0]["LocationIds"].ToString();
                // LocationIdList is assigned only when LocationIds has non-blank text. Otherwise
                // it keeps the LocationGroup default.
                if (!string.IsNullOrWhiteSpace(objLocationGroup.LocationIds))
                {
                    objLocationGroup.LocationIdList = new List<string>();
                    // Empty entries are dropped but entries are not trimmed. For example, "3,,7,
                    // 9" gives "3", "7" and " 9".
                    foreach (string strLocationId in objLocationGroup.LocationIds.Split(','))
                    {
                        if (!string.IsNullOrWhiteSpace(strLocationId))
                        {
                            objLocationGroup.LocationIdList.Add(strLocationId);
                        }
                    }
                }
            }
            dtTable.Dispose();
            return objLocationGroup;
        }
    }
}
