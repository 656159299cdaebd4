using System;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// The leave types a category allows, as stored by the category page in the Categories
        /// column ColumnName (ApplicableLeaves or ApplicableLeavesforEncash): ids each preceded by
        /// a comma, e.g. ",3,5". With IsIncludeCompOffAndRH the restricted-holiday (1) and
        /// comp-off (2) types, which every category has, are added. "" when nothing applies.
        /// </summary>
        public string GetApplicableLeaveTypeIds(string CategoryId, string ColumnName, bool IsIncludeCompOffAndRH)
        {
            int intCategoryId;
            int.TryParse(CategoryId, out intCategoryId);
            if (ColumnName != "ApplicableLeaves" && ColumnName != "ApplicableLeavesforEncash")
            {
                ColumnName = "ApplicableLeaves";
            }
            string strLeaveTypeIds = eTime_ExecuteScalarStrWithParameters("select " + ColumnName + " from Categories where CategoryId=@p0", "", intCategoryId).Trim();
            if (IsIncludeCompOffAndRH)
            {
                strLeaveTypeIds += ",1,2";
            }
            if (strLeaveTypeIds.Trim(',') == "")
            {
                // An empty IN list is not valid SQL; no leave type has id 0.
                return "0";
            }
            return strLeaveTypeIds;
        }

        /// <summary>
        /// The employee cancels a leave application that is still pending: it is marked
        /// Cancelled with the employee's remarks; the balance is untouched because pending leave
        /// was never deducted.
        /// </summary>
        public void UpdateLeaveStatus(int EmployeeLeaveEntryId, string Remarks)
        {
            eTime_ExecuteNonQueryWithParameters("Update EmployeeLeaveEntries set LeaveApplicationStatus=@p0,Remarks=@p1,LastModifiedDate=@p2 where EmployeeLeaveEntryId=@p3", "",
                "Cancelled", Remarks ?? "", DateTime.Now, EmployeeLeaveEntryId);
        }
    }
}
