using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Reads the leave type master (LeaveTypes). Leave type 1 is the restricted holiday and 2 the
    /// comp-off; the others are user defined.
    /// </summary>
    public class LeaveTypeDAL : DatabaseGlobal
    {
        /// <summary>
        /// Comma-separated ids of the active loss-of-pay leave types, empty when there is none.
        /// </summary>
        public string GetLOPLeaveTypeDetails()
        {
            DataTable dtLeaveTypes = eTime_ReturnDataTableWithParameters("SELECT LeaveTypeId FROM LeaveTypes WHERE RecordStatus=1 AND IsLossOfPay=@p0 ORDER BY LeaveTypeId", "", 1);
            return string.Join(",", dtLeaveTypes.Rows.Cast<DataRow>().Select(dr => dr["LeaveTypeId"].ToString()));
        }

        public string GetLeaveTypeCodeByLeaveTypeId(int LeaveTypeId)
        {
            return eTime_ExecuteScalarStrWithParameters("SELECT LeaveTypeCode FROM LeaveTypes WHERE LeaveTypeId=@p0", "", LeaveTypeId);
        }

        /// <summary>
        /// An unknown id gives an empty LeaveType (LeaveTypeId 0).
        /// </summary>
        public LeaveType GetLeaveTypeDetails(int LeaveTypeId, string AccountName = "")
        {
            DataTable dtLeaveType = eTime_ReturnDataTableWithParameters("SELECT * FROM LeaveTypes WHERE LeaveTypeId=@p0", AccountName, LeaveTypeId);
            return CommonFunction.ConvertDataTable<LeaveType>(dtLeaveType).FirstOrDefault() ?? new LeaveType();
        }

        /// <summary>
        /// Looks up an active leave type by its code; an unknown code gives LeaveTypeId 0.
        /// </summary>
        public LeaveType GetLeaveTypeDetailsByLeaveTypecode(string LeaveTypeCode)
        {
            DataTable dtLeaveType = eTime_ReturnDataTableWithParameters("SELECT * FROM LeaveTypes WHERE RecordStatus=1 AND LeaveTypeCode=@p0", "", (LeaveTypeCode ?? "").Trim());
            return CommonFunction.ConvertDataTable<LeaveType>(dtLeaveType).FirstOrDefault() ?? new LeaveType();
        }

        /// <summary>
        /// Id of the active leave type with this code, or an empty string.
        /// </summary>
        public string GetLeaveTypeIdByLeaveTypeCode(string LeaveTypeCode)
        {
            return eTime_ExecuteScalarStrWithParameters("SELECT LeaveTypeId FROM LeaveTypes WHERE RecordStatus=1 AND LeaveTypeCode=@p0", "", (LeaveTypeCode ?? "").Trim());
        }

        /// <summary>
        /// Active leave types as "LeaveTypeId$LeaveTypeCode", ordered by id. FilterExpression is
        /// an extra condition such as "LeaveTypeId>2", or empty.
        /// </summary>
        public List<string> GetLeaveTypeswithLeaveTypecodes(string FilterExpression)
        {
            DataTable dtLeaveTypes = new DataTable();
            eTime_FillDataTable("SELECT LeaveTypeId, LeaveTypeCode FROM LeaveTypes where RecordStatus=1", FilterExpression, dtLeaveTypes, "");
            return dtLeaveTypes.Rows.Cast<DataRow>()
                .OrderBy(dr => Convert.ToInt32(dr["LeaveTypeId"]))
                .Select(dr => dr["LeaveTypeId"].ToString() + "$" + dr["LeaveTypeCode"].ToString())
                .ToList();
        }

        /// <summary>
        /// True when an active leave type credits from the employee's leave credit date
        /// (AllotFrom = 'LeaveDate').
        /// </summary>
        public bool IsAnyLeaveAllotFromLeaveDay()
        {
            return eTime_ExecuteScalarIntWithParameters("SELECT Count(*) FROM LeaveTypes WHERE RecordStatus=1 AND AllotFrom=@p0", "", "LeaveDate") > 0;
        }

        public bool IsLossOfPayLeave(string LeaveTypeId)
        {
            int intLeaveTypeId;
            if (!int.TryParse(LeaveTypeId, out intLeaveTypeId))
            {
                return false;
            }
            return eTime_ExecuteScalarIntWithParameters("SELECT Count(*) FROM LeaveTypes WHERE LeaveTypeId=@p0 AND IsLossOfPay=@p1", "", intLeaveTypeId, 1) > 0;
        }
    }
}
