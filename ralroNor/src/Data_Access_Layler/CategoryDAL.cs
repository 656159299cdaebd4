using System;
using System.Collections;
using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Employee categories (Categories): the attendance rules each employee follows.
    /// </summary>
    public partial class CategoryDAL : DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();

        // Columns whose AttSettings property has another name; the remaining columns map by their
        // own name.
        const string strCategoryDetailsSQL = "SELECT Categories.*, OTFormula AS OverTimeFormula, MinOT AS MinOverTime, IsMaxOT AS IsMaximumOverTime, MaxOT AS MaximumOvertime, " +
            "IsConsiderFirstAndLastPunch AS IsCalculateDayFirstLastPunch, GraceTimeForLateComing AS ApplicableGraceLateBy, GracetimeForEarlyGoing AS ApplicableGraceEarlyBy, " +
            "IsNeglectLastInPunch AS IsDiscardLastInPunch, IsWeeklyOff1 AS IsWO1, WeeklyOff1Day AS WO1Day, IsWeeklyOff2 AS IsWO2, WeeklyOff2Day AS WO2Day, WeeklyOff2Days AS WO2Days, " +
            "IsConsiderEarlyComingPunch AS IsEarlyComingPunchApplicable, IsConsiderLateGoingPunch AS IsLateGoingPunchApplicable FROM Categories WHERE CategoryId=@p0";

        /// <summary>
        /// An unknown id gives an empty AttSettings.
        /// </summary>
        public AttSettings GetCategoryDetails(int CategoryId)
        {
            DataTable dtCategory = eTime_ReturnDataTableWithParameters(strCategoryDetailsSQL, "", CategoryId);
            return CommonFunction.ConvertDataTable<AttSettings>(dtCategory).FirstOrDefault() ?? new AttSettings();
        }

        /// <summary>
        /// Saves a category from the settings page. A positive CategoryId updates that category,
        /// otherwise a new one is added. The short name must be given and unique.
        /// </summary>
        public string AddorEditCategory(Hashtable objHashtable, string FilterExpression)
        {
            string RetValue = validateCategory(objHashtable);
            if (RetValue != "")
            {
                return RetValue;
            }
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();

            int intCategoryId = Convert.ToInt32(objHashtable["CategoryId"]);
            objHashtable.Remove("CategoryId");
            if (intCategoryId > 0)
            {
                eTime_UpdateWithParameters("Categories", objHashtable, "CategoryId", intCategoryId);
                objLoggingManagement.InserLog(" Category Updated -" + objHashtable["CategorySName"].ToString(), "0", "0");
                return "Category Updated Successfully.";
            }
            objHashtable["RecordStatus"] = 1;
            eTime_InsertWithParameters("Categories", objHashtable);
            objLoggingManagement.InserLog(" Category Inserted -" + objHashtable["CategorySName"].ToString(), "0", "0");
            return "Category Saved Successfully.";
        }

        /// <summary>
        /// Returns the first failed rule's message, or an empty string when valid.
        /// </summary>
        public string validateCategory(Hashtable objHashtable)
        {
            if (objHashtable["CategoryName"] == null || objHashtable["CategoryName"].ToString().Trim() == "")
            {
                return "Please enter the Category Name.";
            }
            if (objHashtable["CategorySName"] == null || objHashtable["CategorySName"].ToString().Trim() == "")
            {
                return "Please enter the Category Short Name.";
            }
            string strSQL = "SELECT Count(*) from Categories where RecordStatus=1 and CategorySName=@p0 and CategoryId<>@p1";
            if (eTime_ExecuteScalarIntWithParameters(strSQL, "", objHashtable["CategorySName"].ToString().Trim(), Convert.ToInt32(objHashtable["CategoryId"])) > 0)
            {
                return "Category Short Name is already exists";
            }
            return "";
        }
    }
}
