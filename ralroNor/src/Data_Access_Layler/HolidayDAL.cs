/*
 * Maintains public holidays and the holiday groups they belong to; the add, import and delete
 * paths each begin by calling UpdateAttendanceEntryForMasterChanges on the attendance log layer. A
 * holiday group arrives as a code, which is looked up in HolidayGroups. When the code is absent, a
 * group named after it is inserted, and the code key in the Hashtable is swapped for the resulting
 * HolidayGroupId before the Holidays row is written. Deletion is soft: the name is prefixed and
 * RecordStatus set to 0, which takes the row out of the duplicate-name check. The two read methods
 * copy a Holidays row into a PublicHoliday object.
 */
using eTimeMate;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using System.Security.Cryptography;

namespace ralroNor.Data_Access_Layler
{
    public class HolidayDAL : DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();

        /// <summary>
        /// Validates, resolves the group code, then updates when HolidayId is greater than zero and
        /// inserts otherwise. It returns a success message for either case, or the validation
        /// error.
        /// </summary>
        public string AddorEditHoliday(System.Collections.Hashtable objHashtable, string FilterExpression)
        {
            AttendanceLogDAL objAttLog = new AttendanceLogDAL();
            objAttLog.UpdateAttendanceEntryForMasterChanges();
            string strCommand = "";
            string strError = "";
            string strHoliday = "";
            // Validation runs before HolidayId is removed below, because the duplicate check reads
            // it to exclude the holiday being edited.
            strError = validateHoliday(objHashtable);
            object HolidayGroupId = 0;
            // The group step runs whether or not validation passed, so a missing group is created
            // even for a holiday that is then rejected.
            if (objHashtable["HolidayGroupCode"] != null && objHashtable["HolidayGroupCode"].ToString() != "")
            {

                strHoliday = "Select HolidayGroupId from HolidayGroups where HolidayGroupCode='" + EscapeSqlValue(objHashtable["HolidayGroupCode"]?.ToString()) + "'";
                HolidayGroupId = eTime_ExecuteScalar(strHoliday);
                // A code with no group yields null from the scalar query; it is turned into 0 so
                // the insert branch below runs.
                if (HolidayGroupId == null)
                {
                    HolidayGroupId = 0;
                }
                if (Convert.ToInt16(HolidayGroupId) == 0)
                {
                    string strCommand1 = "Insert into HolidayGroups(HolidayGroupCode,Description,HolidayGroupName) Values('" + EscapeSqlValue(objHashtable["HolidayGroupCode"].ToString()) + "','','" + EscapeSqlValue(objHashtable["HolidayGroupCode"].ToString()) + "')";
                    eTime_ExecuteNonQuery(strCommand1);
                    objLoggingManagement.InserLog("Added New Record in HolidayGroups -" + objHashtable["HolidayGroupCode"].ToString(), "0", "0");
                    // The same lookup runs again after the insert to fetch the new group's id.
                    HolidayGroupId = Convert.ToInt16(eTime_ExecuteScalar(strHoliday));
                }
                objHashtable.Remove("HolidayGroupCode");

                // Hashtable.Add throws on an existing key, so when a code is supplied the incoming
                // table must not already hold HolidayGroupId.
                objHashtable.Add("HolidayGroupId", HolidayGroupId);

            }

            if (strError == "")
            {
                if (Convert.ToInt16(objHashtable["HolidayId"]) > 0)
                {
                    // HolidayId is dropped so it is not written as a column; the row to update is
                    // selected only by FilterExpression.
                    objHashtable.Remove("HolidayId");
                    strCommand = generateUpdateCommand("Holidays", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(strCommand);
                    objLoggingManagement.InserLog("Updated   Holidays -" + objHashtable["HolidayDate"].ToString(), "0", "0");

                    return "Holiday Updated Successfully.";
                }
                else
                {
                    objHashtable.Remove("HolidayId");
                    strCommand = generateInsertCommand("Holidays", objHashtable);
                    eTime_ExecuteNonQuery(strCommand);
                    objLoggingManagement.InserLog("Added New  Holidays -" + objHashtable["HolidayDate"].ToString(), "0", "0");
                    return "Holiday Added Successfully.";
                }
            }
            else
            {
                return strError;
            }
        }
        /// <summary>
        /// Works like the add path but without validation. The HolidayGroupCode key must be
        /// present, and an empty code leaves HolidayGroupId at 0.
        /// </summary>
        public string ImportHoliday(System.Collections.Hashtable objHashtable, string FilterExpression)
        {
            AttendanceLogDAL objAttLog = new AttendanceLogDAL();
            objAttLog.UpdateAttendanceEntryForMasterChanges();
            string strCommand = "";
            string strHoliday = "";
            object HolidayGroupId = 0;
            if (objHashtable["HolidayGroupCode"].ToString() != "")
            {

                strHoliday = "Select HolidayGroupId from HolidayGroups where HolidayGroupCode='" + EscapeSqlValue(objHashtable["HolidayGroupCode"]?.ToString()) + "'";
                HolidayGroupId = eTime_ExecuteScalar(strHoliday);
                if (HolidayGroupId == null)
                {
                    HolidayGroupId = 0;
                }
                if (Convert.ToInt16(HolidayGroupId) == 0)
                {
                    string strCommand1 = "Insert into HolidayGroups(HolidayGroupCode,Description,HolidayGroupName) Values('" + EscapeSqlValue(objHashtable["HolidayGroupCode"].ToString()) + "','','" + EscapeSqlValue(objHashtable["HolidayGroupCode"].ToString()) + "')";
                    eTime_ExecuteNonQuery(strCommand1);
                    objLoggingManagement.InserLog("imported New  HolidayGroups -" + objHashtable["HolidayGroupCode"].ToString(), "0", "0");
                    HolidayGroupId = Convert.ToInt16(eTime_ExecuteScalar(strHoliday));
                }

            }
            objHashtable.Remove("HolidayGroupCode");

            objHashtable.Add("HolidayGroupId", HolidayGroupId);
         
            // Any holiday with the same date, company and group is removed first, so importing the
            // same row twice replaces it instead of adding a duplicate.
            strCommand = "Delete from Holidays where HolidayDate=#" + SqlDateTime(objHashtable["HolidayDate"].ToString()) + "# and CompanyId=" + Convert.ToInt64(objHashtable["CompanyId"].ToString()) + " and HolidayGroupId=" + Convert.ToInt64(HolidayGroupId);

            eTime_ExecuteNonQuery(strCommand);

            strCommand = generateInsertCommand("Holidays", objHashtable);
            eTime_ExecuteNonQuery(strCommand);
            objLoggingManagement.InserLog("Imported New  Holidays -" + objHashtable["HolidayDate"].ToString(), "0", "0");
            return "Holiday Added Successfully.";
        }
        /// <summary>
        /// Returns an empty string when the holiday is valid. A name counts as a duplicate only for
        /// the same company and date, among active rows (RecordStatus 1) other than this HolidayId,
        /// so the same name on another date passes.
        /// </summary>
        public string validateHoliday(System.Collections.Hashtable objHashtable)
        {
            if (objHashtable["HolidayName"].ToString().Trim() == "")
            {
                return "Please enter the HolidayName.";
            }

            string strCommand1 = "SELECT Count(*) from Holidays where HolidayName='" + EscapeSqlValue(objHashtable["HolidayName"].ToString()) + "' and CompanyId=" + Convert.ToInt64(objHashtable["CompanyId"].ToString()) + " and HolidayId<>" + Convert.ToInt64(objHashtable["HolidayId"].ToString()) + " and HolidayDate=#" + SqlDateTime(objHashtable["HolidayDate"].ToString()) + "# and RecordStatus=1";
            if (Convert.ToInt16(eTime_ExecuteScalar(strCommand1)) > 0)
            {
                return "Holiday Name is already exists for this company.";
            }
            return "";
        }
        /// <summary>
        /// A Restricted holiday cannot be removed while any EmployeeLeaveEntries row with
        /// LeaveTypeId 1 exists on that date; the check is by date alone, not by company or
        /// holiday.
        /// </summary>
        public string DeleteHoliday(int HolidayId, string HolidayType, string HolidayDate)
        {
            AttendanceLogDAL objAttLog = new AttendanceLogDAL();
            objAttLog.UpdateAttendanceEntryForMasterChanges();
            string strCommand = "";
            if (HolidayType == "Restricted")
            {
                strCommand = "SELECT Count(*) from EmployeeLeaveEntries where LeaveTypeId=1 and LeaveDate=#" + SqlDateTime(HolidayDate) + "#";
                if (Convert.ToInt16(eTime_ExecuteScalar(strCommand)) > 0)
                {
                    return "Employee Restricted Holiday is exists for this Restricted Holiday, You cannot delete";
                }
            }
            // A holiday named X becomes Del_X with RecordStatus 0; the row stays in the table.
            strCommand = "Update Holidays set HolidayName='Del_'+HolidayName ,RecordStatus=0  where HolidayId=" + HolidayId.ToString();
            eTime_ExecuteNonQuery(strCommand);
            objLoggingManagement.InserLog("Deleted Holidays -" + HolidayId.ToString(), "0", "0");
            return "Holiday Deleted Successfully.";
        }
        /// <summary>
        /// When no row matches, the returned object keeps its default values.
        /// </summary>
        public PublicHoliday GetHolidayDetails(int HolidayId)
        {
            PublicHoliday publicHolidayClassObj = new PublicHoliday();
            string strCommand = "select * from Holidays where HolidayId=" + HolidayId.ToString();
            DataTable publicHoliday = eTime_ReturnDataTable(strCommand);
            if (publicHoliday.Rows.Count > 0)
            {
                publicHolidayClassObj.Remarks = publicHoliday.Rows[0]["Description"].ToString();
                publicHolidayClassObj.PublicHolidayDate = publicHoliday.Rows[0]["HolidayDate"].ToString();
                publicHolidayClassObj.PublicHolidayType = publicHoliday.Rows[0]["HolidayType"].ToString();
                publicHolidayClassObj.PublicHolidayId = Convert.ToInt16(publicHoliday.Rows[0]["HolidayId"].ToString());
                publicHolidayClassObj.PublicHolidayName = publicHoliday.Rows[0]["HolidayName"].ToString();
                publicHolidayClassObj.CompanyId = Convert.ToInt16(publicHoliday.Rows[0]["CompanyId"]);
                publicHolidayClassObj.HolidayGroupId = Convert.ToInt16(publicHoliday.Rows[0]["HolidayGroupId"].ToString());
                // A null IsRestrictCompOffGrant reads as false.
                publicHolidayClassObj.IsRestrictCompOffGrant = publicHoliday.Rows[0]["IsRestrictCompOffGrant"] != DBNull.Value && Convert.ToBoolean(publicHoliday.Rows[0]["IsRestrictCompOffGrant"]);
                // Any type other than Restricted, including an empty one, is treated as mandatory.
                if (publicHolidayClassObj.PublicHolidayType == "Restricted")
                {
                    publicHolidayClassObj.IsRestrictedHoliday = true;
                }
                else
                {
                    publicHolidayClassObj.IsMandatoryHoliday = true;
                }
            }
            publicHoliday.Dispose();
            return publicHolidayClassObj;
        }
        /// <summary>
        /// Filters by date only, with no company or RecordStatus condition, and copies the first
        /// row returned; HolidayGroupId and the flags are not filled in here.
        /// </summary>
        public PublicHoliday GetHolidayDetailsByHolidayDate(string HolidayDate)
        {
            PublicHoliday publicHolidayClassObj = new PublicHoliday();
            string strCommand = "select * from Holidays where HolidayDate=#" + SqlDateTime(HolidayDate) + "#";
            DataTable publicHoliday = eTime_ReturnDataTable(strCommand);
            if (publicHoliday.Rows.Count > 0)
            {
                publicHolidayClassObj.Remarks = publicHoliday.Rows[0]["Description"].ToString();
                publicHolidayClassObj.PublicHolidayDate = publicHoliday.Rows[0]["HolidayDate"].ToString();
                publicHolidayClassObj.PublicHolidayType = publicHoliday.Rows[0]["HolidayType"].ToString();
                publicHolidayClassObj.PublicHolidayId = Convert.ToInt16(publicHoliday.Rows[0]["HolidayId"].ToString());
                publicHolidayClassObj.PublicHolidayName = publicHoliday.Rows[0]["HolidayName"].ToString();
                publicHolidayClassObj.CompanyId = Convert.ToInt16(publicHoliday.Rows[0]["CompanyId"]);
            }
            publicHoliday.Dispose();
            return publicHolidayClassObj;
        }
    }
}
