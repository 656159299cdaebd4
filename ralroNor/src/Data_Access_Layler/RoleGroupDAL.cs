/*
 * Stores role groups and their employee membership in the RoleGroup and RoleGroupEmployees tables
 * through the inherited SQL helpers. Saving validates the name, writes the group row, then
 * rewrites the whole membership list from a comma-separated id string. Reading rebuilds that same
 * string with a trailing comma, so the two methods round-trip. Deleting removes the group row and
 * then its members.
 */
using System.Data.OleDb;
using eTimeMate;
using System;
using System.Data;
using System.Windows.Forms;
using ralroNor.ClassObj;
using System.Data.Common;
using System.Text.RegularExpressions;


namespace ralroNor.Data_Access_Layler
{
   public class RoleGroupDAL : DatabaseGlobal
    {
        #region Role Group

        /// <summary>
        /// A RoleGroupId above zero updates the group, otherwise a new one is inserted. The return
        /// value is either a validation message or Saved Successfully.
        /// </summary>
        public string AddRoleGroup(string RoleGroupId,string RoleGroupName,string Description, string EmployeeIds)
        {
            string str = validateRoleGroup(RoleGroupId,RoleGroupName);
            string query = "";
            if (str == "")
            {
                  if (Convert.ToInt32(RoleGroupId) > 0)
                  {
                    query = "Update RoleGroup set RoleGroupName='" + RoleGroupName.Replace("'", "''") + "',Description='" + (Description ?? "").Replace("'", "''") + "' where RoleGroupId="+ RoleGroupId + "";
                    eTime_ExecuteNonQuery(query, "");
                  }
                   else
                   {
                    query = "Insert into RoleGroup(RoleGroupName,Description) values('" + RoleGroupName.Replace("'", "''") + "','" + (Description ?? "").Replace("'", "''") + "')";
                    eTime_ExecuteNonQuery(query, "");
                    // The new id is read back by name, which relies on validateRoleGroup having
                    // kept group names unique.
                    query = "select RoleGroupId from RoleGroup where RoleGroupName='" + RoleGroupName.Replace("'", "''") + "'";
                    RoleGroupId=eTime_ExecuteScalar(query, "").ToString();
                   }
                // Membership is replaced rather than merged: all existing rows for the group are
                // deleted first, so an empty EmployeeIds leaves the group with no members.
                query = "Delete from RoleGroupEmployees   where RoleGroupId="+ RoleGroupId + "";
                eTime_ExecuteNonQuery(query, "");

                // Blank entries are skipped, so "3,7," as built by GetRoleGroupDetails yields rows
                // for 3 and 7 and ignores the empty tail. A repeated id is inserted once per
                // occurrence.
                string[] EmployeeIdsList=EmployeeIds.Split(',');
               foreach(string EmployeeId in EmployeeIdsList)
                {
                    if (!string.IsNullOrWhiteSpace( EmployeeId))
                    {
                      query = "Insert into RoleGroupEmployees(RoleGroupId,EmployeeId) values('" + RoleGroupId + "','" + EmployeeId.Replace("'", "''") + "')";
                            eTime_ExecuteNonQuery(query, "");
                        }
                }

            }
            else
                return str;
            return "Saved Successfully.";
        }

        /// <summary>
        /// A new group passes id 0, so its name is compared with every existing row, while an
        /// edited group excludes its own row. RoleGroupId must parse as an integer, or
        /// Convert.ToInt32 throws.
        /// </summary>
        public string validateRoleGroup(string RoleGroupId,string RoleGroupName)
        {
            if (RoleGroupName.Trim()=="")
            {
                return "Please enter the RoleGroupName.";
            }

            string strQuery = "SELECT Count(*) from RoleGroup where RoleGroupName='" + RoleGroupName.Replace("'", "''") + "' and RoleGroupId<>" + Convert.ToInt32(RoleGroupId);
            if (Convert.ToInt32(eTime_ExecuteScalar(strQuery, "")) > 0)
            {
                return "RoleGroupName is already exists";
            }
            return "";
        }
        /// <summary>
        /// The group row is deleted before its members, and existing members do not block the
        /// delete.
        /// </summary>
        public string DeleteRoleGroup(int RoleGroupId)
        {

            string strQuery = "Delete from RoleGroup where RoleGroupId=" + RoleGroupId.ToString();
            string strQuery1 = "Delete from RoleGroupEmployees where RoleGroupId=" + RoleGroupId.ToString();
            eTime_ExecuteNonQuery(strQuery, "");
            eTime_ExecuteNonQuery(strQuery1, "");
            return "RoleGroup Deleted Successfully.";
        }



        /// <summary>
        /// Members are read even when no group row matches, but EmployeeIds is filled only when the
        /// group exists. Convert.ToInt16 limits the id to 32767, and larger ids throw
        /// OverflowException. Each member id is followed by a comma, so members 3 and 7 give
        /// "3,7,".
        /// </summary>
        public EmployeesRoleGroup GetRoleGroupDetails(int RoleGroupId)
        {
            EmployeesRoleGroup objEmployeesRoleGroup = new EmployeesRoleGroup();
            string query = "select * from RoleGroup where RoleGroupId=" + RoleGroupId.ToString();
            string query1 = "select * from RoleGroupEmployees where RoleGroupId=" + RoleGroupId.ToString();

            DataTable dtRoleGroup = eTime_ReturnDataTable(query, "");
            DataTable dtRoleGroupEmployees = new DataTable();
            eTime_FillDataTable(query1,"", dtRoleGroupEmployees,"");
            if (dtRoleGroup.Rows.Count > 0)
            {
                objEmployeesRoleGroup.RoleGroupId = Convert.ToInt16(dtRoleGroup.Rows[0]["RoleGroupId"]);
                objEmployeesRoleGroup.RoleGroupName = dtRoleGroup.Rows[0]["RoleGroupName"].ToString();
                objEmployeesRoleGroup.Description = dtRoleGroup.Rows[0]["Description"].ToString();
                string Employee_Ids = "";
                foreach(DataRow dr in dtRoleGroupEmployees.Rows)
                {
                    Employee_Ids = Employee_Ids + dr["EmployeeId"].ToString() + ",";
                }
                objEmployeesRoleGroup.EmployeeIds = Employee_Ids;
            }
            dtRoleGroupEmployees.Dispose();
            return objEmployeesRoleGroup;
        }
        #endregion
    }
}
