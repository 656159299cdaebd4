using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Multi-level approval of self-service requests (salary advance, expense advance, expense
    /// advance receipt). The levels a request needs come from ApprovalWorkFlow rows of its
    /// WorkFlowType; each manager's decision is kept in the entity's approver table, one row per
    /// request, found by the request's key columns. A level flag is 1 when that level approved and
    /// 2 when it declined.
    /// </summary>
    public partial class EmployeeManagement : DatabaseGlobal
    {
        /// <summary>
        /// The columns that tie an approver row to its request, per workflow type. They are the
        /// same columns the approval timeline of each request looks the row up by.
        /// </summary>
        static string[] GetApproverKeyColumns(string EntityName)
        {
            switch (EntityName)
            {
                case "SalaryAdvance":
                    return new[] { "EmployeeId", "AdvanceId", "RecoverFrom" };
                case "AdvanceExpenseClaim":
                    return new[] { "EmployeeId", "AdvanceType", "Amount" };
                case "AdvanceExpenseClaimReceipt":
                    return new[] { "EmployeeExpenseAdvanceId", "Amount", "InvoiceDate" };
                default:
                    throw new ArgumentException("No approver key is defined for the work flow " + EntityName + ".");
            }
        }

        static string CheckedTableName(string ApproverTableName)
        {
            if (string.IsNullOrWhiteSpace(ApproverTableName) || !ApproverTableName.All(c => char.IsLetterOrDigit(c) || c == '_'))
                throw new ArgumentException("Invalid approver table name.");
            return ApproverTableName;
        }

        static object GetPropertyValue(object objItem, string PropertyName)
        {
            PropertyInfo objProperty = objItem.GetType().GetProperty(PropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return objProperty == null ? null : objProperty.GetValue(objItem, null);
        }

        /// <summary>
        /// Reads the approver row of one request. Returns null when no manager has decided yet.
        /// </summary>
        DataRow GetApproverRow(string ApproverTableName, string[] KeyColumns, object[] KeyValues)
        {
            string Query = "select * from " + CheckedTableName(ApproverTableName) + " where " +
                           string.Join(" and ", KeyColumns.Select((Column, Index) => Column + "=@p" + Index.ToString()));
            DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "", KeyValues);
            return dt.Rows.Count > 0 ? dt.Rows[dt.Rows.Count - 1] : null;
        }

        bool IsHeadEmployee(int ManagerEmployeeId, string HeadColumn)
        {
            return SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from Employees where EmployeeId=@p0 and " + HeadColumn + "=1", "", ManagerEmployeeId) > 0;
        }

        bool IsReportingManager(int ManagerEmployeeId, int EmployeeId, string ManagerLevel)
        {
            return SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from EmployeeReportingManagers where ReportingManagerId=@p0 and EmployeeId=@p1 and ManagerLevel=@p2", "", ManagerEmployeeId, EmployeeId, ManagerLevel) > 0;
        }

        static int LevelFlag(DataRow dr, string Column)
        {
            if (dr == null || !dr.Table.Columns.Contains(Column) || dr[Column] == DBNull.Value)
                return 0;
            object Value = dr[Column];
            if (Value is bool)
                return (bool)Value ? 1 : 0;
            int Flag;
            if (int.TryParse(Convert.ToString(Value), out Flag))
                return Flag;
            return Convert.ToString(Value).Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
        }

        /// <summary>
        /// A request is still open while it is neither approved nor declined: IsApproved is false
        /// and its status text (ApprovalStatus, EmployeeClaimStatus or ReceiptClaimStatus) does
        /// not say Decline.
        /// </summary>
        static bool IsEntityPending(object objItem)
        {
            object IsApproved = GetPropertyValue(objItem, "IsApproved");
            if (IsApproved != null && Convert.ToInt32(IsApproved) == 1)
                return false;
            foreach (string StatusProperty in new[] { "ApprovalStatus", "EmployeeClaimStatus", "ReceiptClaimStatus" })
            {
                string Status = Convert.ToString(GetPropertyValue(objItem, StatusProperty));
                if (Status.StartsWith("Decline", StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        static void MarkEntityApproved(object objItem)
        {
            PropertyInfo objProperty = objItem.GetType().GetProperty("IsApproved", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (objProperty == null || !objProperty.CanWrite)
                return;
            if (objProperty.PropertyType == typeof(bool))
                objProperty.SetValue(objItem, true, null);
            else
                objProperty.SetValue(objItem, Convert.ChangeType(1, objProperty.PropertyType), null);
        }

        /// <summary>
        /// The key values of one request, in the order of its key columns. They go to the database
        /// as typed parameters, so dates compare as dates whatever their text form.
        /// </summary>
        static object[] GetApproverKeyValues(object objItem, string[] KeyColumns)
        {
            return KeyColumns.Select(Column => GetPropertyValue(objItem, Column)).ToArray();
        }

        /// <summary>
        /// Adjusts a manager's view of a list of requests of one workflow type. With a workflow
        /// configured, a request that a level before this manager's has not approved yet, or that
        /// needs no approval at this manager's level, is left out, and a request this manager's
        /// level has approved is shown as approved. With IsShowPendingEntries only the requests
        /// still waiting for this manager's decision are kept. Without a workflow the list is
        /// returned as it is (only the open requests when IsShowPendingEntries is set).
        /// </summary>
        public List<T> GetEntityApproverStatus<T>(List<T> objEntityList, string EntityName, string ApproverTableName, string ManagerId, bool IsShowPendingEntries)
        {
            if (objEntityList == null)
                return new List<T>();

            int ManagerEmployeeId;
            int.TryParse(ManagerId, out ManagerEmployeeId);

            int ApprovalCount = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from ApprovalWorkFlow where WorkFlowType=@p0", "", EntityName);
            if (ApprovalCount == 0)
            {
                if (IsShowPendingEntries)
                    return objEntityList.Where(objItem => IsEntityPending(objItem)).ToList();
                return objEntityList;
            }

            string[] KeyColumns = GetApproverKeyColumns(EntityName);
            bool IsCompHead = IsHeadEmployee(ManagerEmployeeId, "IsCompnayHead");
            bool IsDeptHead = IsHeadEmployee(ManagerEmployeeId, "IsDepartmentHead");

            List<T> objResultList = new List<T>();
            foreach (T objItem in objEntityList)
            {
                int EmployeeId = Convert.ToInt32(GetPropertyValue(objItem, "EmployeeId"));
                int CategoryId = SmartOfficePayroll_ExecuteScalarIntWithParameters("select CategoryId from Employees where EmployeeId=@p0", "", EmployeeId);

                // A workflow row for category 0 applies to every category; the employee's own
                // category row wins when both exist.
                DataTable dtWorkFlow = SmartOfficePayroll_FillDataTableWithParameters("select * from ApprovalWorkFlow where WorkFlowType=@p0 and CategoryId in (0,@p1) order by CategoryId desc", "", EntityName, CategoryId);
                if (dtWorkFlow.Rows.Count == 0)
                {
                    if (!IsShowPendingEntries || IsEntityPending(objItem))
                        objResultList.Add(objItem);
                    continue;
                }
                DataRow drWorkFlow = dtWorkFlow.Rows[0];
                bool IsLevelBasedWorkFlow = LevelFlag(drWorkFlow, "IsLevelBasedWorkFlow") == 1;
                bool IsPrimaryManager = LevelFlag(drWorkFlow, "IsPrimaryManager") == 1;
                bool IsSecondaryManager = LevelFlag(drWorkFlow, "IsSecondaryManager") == 1;
                bool IsCompanyHead = LevelFlag(drWorkFlow, "IsCompanyHead") == 1;
                bool IsDepartmentHead = LevelFlag(drWorkFlow, "IsDepartmentHead") == 1;

                bool IsPrimaryMgr = IsReportingManager(ManagerEmployeeId, EmployeeId, "Primary");
                bool IsSecondaryMgr = IsReportingManager(ManagerEmployeeId, EmployeeId, "Secondary");

                DataRow drApprover = GetApproverRow(ApproverTableName, KeyColumns, GetApproverKeyValues(objItem, KeyColumns));
                int PrimaryFlag = LevelFlag(drApprover, "IsPrimaryManagerApproved");
                int SecondaryFlag = LevelFlag(drApprover, "IsSecondaryApproved");
                int CompanyHeadFlag = LevelFlag(drApprover, "IsCompanyHeadApproved");
                int DepartmentHeadFlag = LevelFlag(drApprover, "IsDepartmentHeadApproved");

                // The flag of the level this manager decides at; 0 means not decided yet.
                int OwnFlag = 0;
                bool IsHidden = false;
                if (IsLevelBasedWorkFlow)
                {
                    // The manager's role is taken in a fixed order: primary, secondary,
                    // department head, company head. A level waits for every required level
                    // before it in that order.
                    if (IsPrimaryMgr)
                    {
                        IsHidden = !IsPrimaryManager;
                        OwnFlag = PrimaryFlag;
                    }
                    else if (IsSecondaryMgr)
                    {
                        IsHidden = !IsSecondaryManager || (IsPrimaryManager && PrimaryFlag != 1);
                        OwnFlag = SecondaryFlag;
                    }
                    else if (IsDeptHead)
                    {
                        IsHidden = !IsDepartmentHead || (IsPrimaryManager && PrimaryFlag != 1) || (IsSecondaryManager && SecondaryFlag != 1);
                        OwnFlag = DepartmentHeadFlag;
                    }
                    else if (IsCompHead)
                    {
                        IsHidden = !IsCompanyHead || (IsPrimaryManager && PrimaryFlag != 1) || (IsSecondaryManager && SecondaryFlag != 1) || (IsDepartmentHead && DepartmentHeadFlag != 1);
                        OwnFlag = CompanyHeadFlag;
                    }
                    // A request already decided at this manager's level stays visible.
                    if (IsHidden && OwnFlag != 0)
                        IsHidden = false;
                }
                else
                {
                    if (IsPrimaryMgr && PrimaryFlag != 0) OwnFlag = PrimaryFlag;
                    else if (IsSecondaryMgr && SecondaryFlag != 0) OwnFlag = SecondaryFlag;
                    else if (IsDeptHead && DepartmentHeadFlag != 0) OwnFlag = DepartmentHeadFlag;
                    else if (IsCompHead && CompanyHeadFlag != 0) OwnFlag = CompanyHeadFlag;
                }
                if (IsHidden)
                    continue;

                if (OwnFlag == 1)
                    MarkEntityApproved(objItem);

                if (IsShowPendingEntries && (OwnFlag != 0 || !IsEntityPending(objItem)))
                    continue;
                objResultList.Add(objItem);
            }
            return objResultList;
        }

        /// <summary>
        /// Records one manager's decision on a request in its approver table, at every level of
        /// the workflow this manager holds for the employee (primary or secondary reporting
        /// manager, department head, company head). Returns true when the decision is final: the
        /// request was declined, or every level the workflow requires has now approved it. Without
        /// a workflow for EntityName every decision is final.
        /// </summary>
        public bool ApproveMultiApproverEntity(string EntityName, string ApproverTableName, int EmployeeId, object objEntity, bool IsApproved, string ManagerId, string ManagerRemarks)
        {
            int ApprovalCount = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from ApprovalWorkFlow where WorkFlowType=@p0", "", EntityName);
            if (ApprovalCount == 0)
                return true;

            string TableName = CheckedTableName(ApproverTableName);
            string[] KeyColumns = GetApproverKeyColumns(EntityName);
            object[] KeyValues = GetApproverKeyValues(objEntity, KeyColumns);
            int ManagerEmployeeId;
            int.TryParse(ManagerId, out ManagerEmployeeId);

            bool IsCompHead = IsHeadEmployee(ManagerEmployeeId, "IsCompnayHead");
            bool IsDeptHead = IsHeadEmployee(ManagerEmployeeId, "IsDepartmentHead");
            bool IsPrimaryMgr = IsReportingManager(ManagerEmployeeId, EmployeeId, "Primary");
            bool IsSecondaryMgr = IsReportingManager(ManagerEmployeeId, EmployeeId, "Secondary");

            string KeyFilter = string.Join(" and ", KeyColumns.Select((Column, Index) => Column + "=@p" + (Index + 4).ToString()));

            // The row is created on the first decision, so every level below has a row to update.
            if (GetApproverRow(TableName, KeyColumns, KeyValues) == null)
            {
                List<string> InsertColumns = KeyColumns.ToList();
                List<object> InsertValues = KeyValues.ToList();
                if (!InsertColumns.Contains("EmployeeId"))
                {
                    InsertColumns.Add("EmployeeId");
                    InsertValues.Add(EmployeeId);
                }
                string InsertQuery = "insert into " + TableName + "(" + string.Join(",", InsertColumns) + ") values(" +
                                     string.Join(",", InsertColumns.Select((Column, Index) => "@p" + Index.ToString())) + ")";
                SmartOfficePayroll_ExecuteNonQueryWithParameters(InsertQuery, "", InsertValues.ToArray());
            }

            string[,] Levels =
            {
                { "IsPrimaryManager", "IsPrimaryManagerApproved", "PrimaryManagerId", "PrimaryManagerRemarks", "PrimaryManagerLastModified" },
                { "IsSecondaryManager", "IsSecondaryApproved", "SecondaryManagerId", "SecondaryManagerRemarks", "SecondaryManagerLastModified" },
                { "IsCompanyHead", "IsCompanyHeadApproved", "CompanyHeadId", "CompanyHeadRemarks", "CompanyHeadLastModified" },
                { "IsDepartmentHead", "IsDepartmentHeadApproved", "DepartmentHeadId", "DepartmentHeadRemarks", "DepartmentHeadLastModified" }
            };
            bool[] HoldsLevel = { IsPrimaryMgr, IsSecondaryMgr, IsCompHead, IsDeptHead };
            List<string> RequiredFlags = new List<string>();
            for (int Level = 0; Level < 4; Level++)
            {
                bool IsRequired = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from ApprovalWorkFlow where WorkFlowType=@p0 and " + Levels[Level, 0] + "=1", "", EntityName) > 0;
                if (!IsRequired)
                    continue;
                RequiredFlags.Add(Levels[Level, 1]);
                if (!HoldsLevel[Level])
                    continue;
                string UpdateQuery = "update " + TableName + " set " + Levels[Level, 1] + "=@p0," + Levels[Level, 2] + "=@p1," + Levels[Level, 3] + "=@p2," + Levels[Level, 4] + "=@p3 where " + KeyFilter;
                List<object> UpdateValues = new List<object> { IsApproved ? 1 : 2, ManagerEmployeeId, ManagerRemarks ?? "", DateTime.Now };
                UpdateValues.AddRange(KeyValues);
                SmartOfficePayroll_ExecuteNonQueryWithParameters(UpdateQuery, "", UpdateValues.ToArray());
            }

            DataRow drApprover = GetApproverRow(TableName, KeyColumns, KeyValues);
            if (RequiredFlags.Any(Flag => LevelFlag(drApprover, Flag) == 2))
                return true;
            return RequiredFlags.All(Flag => LevelFlag(drApprover, Flag) == 1);
        }
    }
}
