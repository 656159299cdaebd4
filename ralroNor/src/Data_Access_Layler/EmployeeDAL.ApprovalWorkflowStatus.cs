/*
 * Applies the ApprovalWorkFlow setup to leave, out-door, expense and other requests: it picks the
 * workflow row for an employee's category, turns its flags into an ordered list of levels, and
 * reads each level's decision from the request's approver row. ApplyApproverStatus uses these to
 * filter a manager's leave or out-door grid by the levels he holds and, in a level-based flow, by
 * whether earlier levels have approved. GetEmployeeIds_ApprovalWorkFlow lists the employees a
 * manager handles under any workflow row of a type. GetWorkFlowTimeline builds the step list that
 * the Leave, ExpenseClaim and stepper methods return as events or as text, while
 * GetEmployeePendingList reads requests still in 'Applied' status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        #region Multi-level approval workflow (ApprovalWorkFlow)

        // An ApprovalWorkFlow row (per WorkFlowType and employee category, 0 = every category)
        // names the levels that approve a request: primary manager, secondary manager, department
        // head and company head. Each request type keeps one approver row per request (e.g.
        // EmployeeLeaveApprovers, EmployeeODApprovers, Proll_EmployeeExpenseApprover,
        // PRoll_EmployeeAdvance_Approver) with per level Is<Level>Approved, <Level>Id,
        // <Level>Remarks and <Level>LastModified; a flag of 1 is approved, 0 declined, empty
        // pending. With IsLevelBasedWorkFlow a level acts only after the levels before it approved.

        private class WorkFlowLevel
        {
            /// <summary>
            /// Title used for the level's timeline step and in its text description.
            /// </summary>
            public string Name;
            /// <summary>
            /// The four column fields name columns of the request type's approver table; the
            /// readers check Columns.Contains first, so a table without one of them shows that
            /// level as pending and blank.
            /// </summary>
            public string ApprovedColumn;
            public string IdColumn;
            public string RemarksColumn;
            public string LastModifiedColumn;
            /// <summary>
            /// "Primary" and "Secondary" are matched against
            /// EmployeeReportingManagers.ManagerLevel; "Department" and "Company" are tested in
            /// GetManagerLevels against the head flags in Employees.
            /// </summary>
            public string ManagerLevel;
        }

        /// <summary>
        /// The array order is the approval order that level-based flows enforce.
        /// </summary>
        private static readonly WorkFlowLevel[] objWorkFlowLevels = new WorkFlowLevel[]
        {
            new WorkFlowLevel { Name = "Primary Manager", ApprovedColumn = "IsPrimaryManagerApproved", IdColumn = "PrimaryManagerId", RemarksColumn = "PrimaryManagerRemarks", LastModifiedColumn = "PrimaryManagerLastModified", ManagerLevel = "Primary" },
            new WorkFlowLevel { Name = "Secondary Manager", ApprovedColumn = "IsSecondaryApproved", IdColumn = "SecondaryManagerId", RemarksColumn = "SecondaryManagerRemarks", LastModifiedColumn = "SecondaryManagerLastModified", ManagerLevel = "Secondary" },
            new WorkFlowLevel { Name = "Department Head", ApprovedColumn = "IsDepartmentHeadApproved", IdColumn = "DepartmentHeadId", RemarksColumn = "DepartmentHeadRemarks", LastModifiedColumn = "DepartmentHeadLastModified", ManagerLevel = "Department" },
            new WorkFlowLevel { Name = "Company Head", ApprovedColumn = "IsCompanyHeadApproved", IdColumn = "CompanyHeadId", RemarksColumn = "CompanyHeadRemarks", LastModifiedColumn = "CompanyHeadLastModified", ManagerLevel = "Company" }
        };

        /// <summary>
        /// ApprovalWorkFlow flag columns at the same indexes as objWorkFlowLevels;
        /// GetWorkFlowLevels pairs the two arrays by index, so both must keep the same order.
        /// </summary>
        private static readonly string[] strWorkFlowLevelFlags = new string[] { "IsPrimaryManager", "IsSecondaryManager", "IsDepartmentHead", "IsCompanyHead" };

        /// <summary>
        /// The workflow row that applies to the employee's category (a category-specific row before
        /// the general one), or null when the request type has no workflow.
        /// </summary>
        private DataRow GetApprovalWorkFlowRow(string WorkFlowType, int EmployeeId)
        {
            // The employee's category selects among the workflow rows of the type.
            int intCategoryId = eTime_ExecuteScalarIntWithParameters("select CategoryId from Employees where EmployeeId=@p0", "", EmployeeId);
            // Example: an employee of category 3 matches the rows with CategoryId 0 and 3;
            // descending order puts 3 first, so the category row wins and the general row is only
            // the fallback.
            DataTable objData = eTime_ReturnDataTableWithParameters("select * from ApprovalWorkFlow where WorkFlowType=@p0 and CategoryId in (0,@p1) order by CategoryId desc", "", WorkFlowType, intCategoryId);
            // Only the first row is used; a type with rows for other categories only gives null
            // here.
            return objData.Rows.Count > 0 ? objData.Rows[0] : null;
        }

        private static bool IsFlagSet(DataRow dr, string ColumnName)
        {
            // A missing column, a null and false all count as not set.
            return dr.Table.Columns.Contains(ColumnName) && dr[ColumnName] != DBNull.Value && Convert.ToBoolean(dr[ColumnName]);
        }

        /// <summary>
        /// The levels of the workflow row, in approval order.
        /// </summary>
        private static List<WorkFlowLevel> GetWorkFlowLevels(DataRow drWorkFlow)
        {
            // A null workflow row gives an empty list, so GetWorkFlowTimeline then produces only
            // the application step.
            List<WorkFlowLevel> objLevels = new List<WorkFlowLevel>();
            for (int intIndex = 0; intIndex < objWorkFlowLevels.Length; intIndex++)
            {
                if (drWorkFlow != null && IsFlagSet(drWorkFlow, strWorkFlowLevelFlags[intIndex]))
                {
                    // Example: with IsPrimaryManager and IsCompanyHead set the list is [Primary
                    // Manager, Company Head]; later code compares indexes within this list, not
                    // within the fixed array.
                    objLevels.Add(objWorkFlowLevels[intIndex]);
                }
            }
            return objLevels;
        }

        /// <summary>
        /// 1 approved, 0 declined, -1 pending: the level's decision in the approver row.
        /// </summary>
        private static int GetLevelDecision(DataRow drApprover, WorkFlowLevel objLevel)
        {
            // With no approver row, no such column or a null value the level counts as pending, so
            // a request without an approver row shows every level pending.
            if (drApprover == null || !drApprover.Table.Columns.Contains(objLevel.ApprovedColumn) || drApprover[objLevel.ApprovedColumn] == DBNull.Value)
            {
                return -1;
            }
            return Convert.ToBoolean(drApprover[objLevel.ApprovedColumn]) ? 1 : 0;
        }

        /// <summary>
        /// The levels at which ManagerId approves EmployeeId's requests: his reporting-manager
        /// level(s) for the employee, and department or company head of the employee.
        /// </summary>
        private List<WorkFlowLevel> GetManagerLevels(int ManagerId, int EmployeeId)
        {
            List<WorkFlowLevel> objLevels = new List<WorkFlowLevel>();
            // The manager and employee rows are read once and reused for the Department and
            // Company levels.
            DataTable objManager = eTime_ReturnDataTableWithParameters("select IsDepartmentHead, IsCompnayHead, DepartmentId, CompanyId from Employees where EmployeeId=@p0", "", ManagerId);
            DataTable objEmployee = eTime_ReturnDataTableWithParameters("select DepartmentId, CompanyId from Employees where EmployeeId=@p0", "", EmployeeId);
            foreach (WorkFlowLevel objLevel in objWorkFlowLevels)
            {
                bool blnHolds = false;
                if (objLevel.ManagerLevel == "Primary" || objLevel.ManagerLevel == "Secondary")
                {
                    // Reporting levels need an EmployeeReportingManagers row for this exact
                    // manager, employee and level; one count query is run per level.
                    blnHolds = eTime_ExecuteScalarIntWithParameters("select count(*) from EmployeeReportingManagers where ReportingManagerId=@p0 and EmployeeId=@p1 and ManagerLevel=@p2", "", ManagerId, EmployeeId, objLevel.ManagerLevel) > 0;
                }
                else if (objManager.Rows.Count > 0 && objEmployee.Rows.Count > 0)
                {
                    DataRow drManager = objManager.Rows[0];
                    DataRow drEmployee = objEmployee.Rows[0];
                    if (objLevel.ManagerLevel == "Department")
                    {
                        // Department ids are compared as text, so the manager must be flagged head
                        // and belong to the employee's own department.
                        blnHolds = IsFlagSet(drManager, "IsDepartmentHead") && Convert.ToString(drManager["DepartmentId"]) == Convert.ToString(drEmployee["DepartmentId"]);
                    }
                    else
                    {
                        blnHolds = IsFlagSet(drManager, "IsCompnayHead") && Convert.ToString(drManager["CompanyId"]) == Convert.ToString(drEmployee["CompanyId"]);
                    }
                }
                if (blnHolds)
                {
                    objLevels.Add(objLevel);
                }
            }
            // The result follows the array order and may hold several levels, e.g. a primary
            // manager who is also the employee's department head gets both.
            return objLevels;
        }

        /// <summary>
        /// The employees whose requests of this type (Leave, OutDoor, ExpenseClaim, SalaryAdvance,
        /// AdvanceExpenseClaim, ...) the approver handles under the approval workflow: employees he
        /// is primary or secondary manager of, and those of the department or company he heads,
        /// for each level the workflow of the employee's category has. Empty when the type has no
        /// workflow (the reporting employees then apply).
        /// </summary>
        public List<string> GetEmployeeIds_ApprovalWorkFlow(int id, string Type)
        {
            List<string> lstEmployeeIds = new List<string>();
            // Every workflow row of the type is read, so the result is the union over all
            // categories' rows.
            DataTable objWorkFlows = eTime_ReturnDataTableWithParameters("select * from ApprovalWorkFlow where WorkFlowType=@p0", "", Type);
            if (objWorkFlows.Rows.Count == 0)
            {
                objWorkFlows.Dispose();
                // An empty list tells the caller that the type has no workflow.
                return lstEmployeeIds;
            }
            DataTable objManager = eTime_ReturnDataTableWithParameters("select IsDepartmentHead, IsCompnayHead, DepartmentId, CompanyId from Employees where EmployeeId=@p0", "", id);
            foreach (DataRow drWorkFlow in objWorkFlows.Rows)
            {
                // A null CategoryId is treated as 0, the general row.
                int intCategoryId = drWorkFlow["CategoryId"] == DBNull.Value ? 0 : Convert.ToInt32(drWorkFlow["CategoryId"]);
                // With category 0 the filter is left out; both @p0 and @p1 are still passed to
                // each query, and a query without the filter just does not use @p1.
                string strCategory = intCategoryId == 0 ? "" : " and Employees.CategoryId=@p1";
                List<string> lstSQL = new List<string>();
                if (IsFlagSet(drWorkFlow, "IsPrimaryManager"))
                {
                    lstSQL.Add("select Employees.EmployeeId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId where ReportingManagerId=@p0 and ManagerLevel='Primary' and Employees.RecordStatus=1" + strCategory);
                }
                if (IsFlagSet(drWorkFlow, "IsSecondaryManager"))
                {
                    lstSQL.Add("select Employees.EmployeeId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId where ReportingManagerId=@p0 and ManagerLevel='Secondary' and Employees.RecordStatus=1" + strCategory);
                }
                // The department level needs both the workflow flag and the manager's own
                // IsDepartmentHead flag; without a manager row it is skipped.
                if (objManager.Rows.Count > 0 && IsFlagSet(drWorkFlow, "IsDepartmentHead") && IsFlagSet(objManager.Rows[0], "IsDepartmentHead"))
                {
                    // The subquery takes the manager's own department, and EmployeeId<>@p0 keeps
                    // him out of his own list.
                    lstSQL.Add("select Employees.EmployeeId from Employees where DepartmentId in (select DepartmentId from Employees where EmployeeId=@p0) and EmployeeId<>@p0 and RecordStatus=1 and Status='Working'" + strCategory);
                }
                if (objManager.Rows.Count > 0 && IsFlagSet(drWorkFlow, "IsCompanyHead") && IsFlagSet(objManager.Rows[0], "IsCompnayHead"))
                {
                    // The company level works the same way over CompanyId, using the manager's
                    // IsCompnayHead flag.
                    lstSQL.Add("select Employees.EmployeeId from Employees where CompanyId in (select CompanyId from Employees where EmployeeId=@p0) and EmployeeId<>@p0 and RecordStatus=1 and Status='Working'" + strCategory);
                }
                foreach (string strSQL in lstSQL)
                {
                    DataTable objData = eTime_ReturnDataTableWithParameters(strSQL, "", id, intCategoryId);
                    foreach (DataRow dr in objData.Rows)
                    {
                        string strEmployeeId = dr["EmployeeId"].ToString();
                        // An employee reached by several queries or workflow rows, e.g. as a
                        // primary report and as a department member, is added once.
                        if (!lstEmployeeIds.Contains(strEmployeeId))
                        {
                            lstEmployeeIds.Add(strEmployeeId);
                        }
                    }
                    objData.Dispose();
                }
            }
            objManager.Dispose();
            objWorkFlows.Dispose();
            return lstEmployeeIds;
        }

        /// <summary>
        /// Adjusts a manager's grid of leave requests to the workflow: requests at a level this
        /// manager does not approve, or that an earlier level has not approved yet (level-based
        /// flow), are removed; IsApproved shows this manager's level's decision (1 approved,
        /// 2 declined, 0 pending). IsShowPendingEntries keeps only the requests pending at his
        /// level. Without a Leave workflow the grid is returned unchanged.
        /// </summary>
        public DataTable GetLeaveEntityApproverStatus(DataTable dt, string ManagerId, bool IsShowPendingEntries)
        {
            // ManagerId is converted with Convert.ToInt32, so a non-numeric value throws before
            // any row is examined.
            return ApplyApproverStatus(dt, "Leave", Convert.ToInt32(ManagerId), IsShowPendingEntries, delegate (DataRow dr)
            {
                // The approver row is found by the grid row's EmployeeId, LeaveTypeId, LeaveDate
                // as FromDate and ToDate, with the dates passed as yyyy-MM-dd text.
                return eTime_ReturnDataTableWithParameters("select * from EmployeeLeaveApprovers where EmployeeId=@p0 and LeaveTypeId=@p1 and FromDate=@p2 and ToDate=@p3", "",
                    Convert.ToInt32(dr["EmployeeId"]), Convert.ToInt32(dr["LeaveTypeId"]), Convert.ToDateTime(dr["LeaveDate"]).ToString("yyyy-MM-dd"), Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"));
            });
        }

        /// <summary>
        /// The same as GetLeaveEntityApproverStatus for out-door requests (EmployeeODApprovers).
        /// </summary>
        public DataTable GetOutDoorEntityApproverStatus(DataTable dt, int ManagerId, bool IsShowPendingEntries)
        {
            return ApplyApproverStatus(dt, "OutDoor", ManagerId, IsShowPendingEntries, delegate (DataRow dr)
            {
                // Out-door approver rows match on SpecialEntryDate as FromDate, ToDate, and
                // BeginTime and EndTime passed as text.
                return eTime_ReturnDataTableWithParameters("select * from EmployeeODApprovers where EmployeeId=@p0 and FromDate=@p1 and ToDate=@p2 and BeginTime=@p3 and EndTime=@p4", "",
                    Convert.ToInt32(dr["EmployeeId"]), Convert.ToDateTime(dr["SpecialEntryDate"]).ToString("yyyy-MM-dd"), Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"), Convert.ToString(dr["BeginTime"]), Convert.ToString(dr["EndTime"]));
            });
        }

        private DataTable ApplyApproverStatus(DataTable dt, string WorkFlowType, int ManagerId, bool IsShowPendingEntries, Func<DataRow, DataTable> GetApproverRows)
        {
            // A null or empty grid, or one without EmployeeId, is returned as it is.
            if (dt == null || dt.Rows.Count == 0 || !dt.Columns.Contains("EmployeeId"))
            {
                return dt;
            }
            // One count query spares all per-row work when the type has no workflow row at all.
            if (eTime_ExecuteScalarIntWithParameters("select count(*) from ApprovalWorkFlow where WorkFlowType=@p0", "", WorkFlowType) == 0)
            {
                return dt;
            }
            // Rows are collected and removed after the loop, because removing from dt.Rows while
            // enumerating it makes the foreach throw.
            List<DataRow> lstRemove = new List<DataRow>();
            foreach (DataRow dr in dt.Rows)
            {
                int intEmployeeId = Convert.ToInt32(dr["EmployeeId"]);
                // The workflow is looked up per row since employees in one grid may differ in
                // category; each row costs several queries.
                DataRow drWorkFlow = GetApprovalWorkFlowRow(WorkFlowType, intEmployeeId);
                if (drWorkFlow == null)
                {
                    // A row whose employee has no matching workflow row stays in the grid
                    // unchanged.
                    continue;
                }
                List<WorkFlowLevel> objLevels = GetWorkFlowLevels(drWorkFlow);
                List<WorkFlowLevel> objManagerLevels = GetManagerLevels(ManagerId, intEmployeeId);
                DataTable objApprover = GetApproverRows(dr);
                // When several approver rows match, the last one the query returns is used.
                DataRow drApprover = objApprover.Rows.Count > 0 ? objApprover.Rows[objApprover.Rows.Count - 1] : null;

                // The manager acts at the first workflow level he holds.
                int intLevelIndex = objLevels.FindIndex(l => objManagerLevels.Contains(l));
                if (intLevelIndex < 0)
                {
                    // The manager holds none of the levels this workflow uses, so the request is
                    // not his to act on.
                    lstRemove.Add(dr);
                    continue;
                }
                if (IsFlagSet(drWorkFlow, "IsLevelBasedWorkFlow"))
                {
                    bool blnEarlierPending = false;
                    // Example: levels [Primary Manager, Department Head], manager is department
                    // head, so his index is 1; while Primary is pending (-1) or declined (0) the
                    // row is removed, and once it is 1 the row stays.
                    for (int intIndex = 0; intIndex < intLevelIndex; intIndex++)
                    {
                        if (GetLevelDecision(drApprover, objLevels[intIndex]) != 1)
                        {
                            blnEarlierPending = true;
                        }
                    }
                    if (blnEarlierPending)
                    {
                        lstRemove.Add(dr);
                        continue;
                    }
                }
                // His decision is read at his first level only, even if he holds a later one as
                // well.
                int intDecision = GetLevelDecision(drApprover, objLevels[intLevelIndex]);
                if (dt.Columns.Contains("IsApproved"))
                {
                    // Decision 1 becomes IsApproved 1, declined (0) becomes 2 and pending (-1)
                    // becomes 0.
                    dr["IsApproved"] = intDecision == 1 ? 1 : (intDecision == 0 ? 2 : 0);
                }
                // The pending view drops every request his level has already decided.
                if (IsShowPendingEntries && intDecision != -1)
                {
                    lstRemove.Add(dr);
                }
                objApprover.Dispose();
            }
            foreach (DataRow dr in lstRemove)
            {
                dt.Rows.Remove(dr);
            }
            return dt;
        }

        /// <summary>
        /// The approval timeline of one request: the application, then one step per workflow
        /// level with its decision, approver, date and remarks.
        /// </summary>
        private List<TimelineEventModelV1> GetWorkFlowTimeline(string WorkFlowType, int EmployeeId, DataTable objApprover, DateTime AppliedOn, string ApplicationTitle, string Remarks)
        {
            List<TimelineEventModelV1> objEvents = new List<TimelineEventModelV1>();
            // The application is always the first event; an AppliedOn year of 1900 or earlier,
            // such as the DateTime.MinValue the text variants pass, leaves its date empty.
            objEvents.Add(new TimelineEventModelV1()
            {
                Title = ApplicationTitle,
                Description = GetEmployeeNameByEmployeeId(EmployeeId.ToString(), ""),
                Status = "Applied",
                EventDate = AppliedOn.Year <= 1900 ? "" : AppliedOn.ToString("dd-MMM-yyyy HH:mm"),
                Remarks = Remarks
            });
            // The same last-row rule as in ApplyApproverStatus picks the approver row.
            DataRow drApprover = objApprover != null && objApprover.Rows.Count > 0 ? objApprover.Rows[objApprover.Rows.Count - 1] : null;
            // With no workflow row the level list is empty and only the application event is
            // returned.
            foreach (WorkFlowLevel objLevel in GetWorkFlowLevels(GetApprovalWorkFlowRow(WorkFlowType, EmployeeId)))
            {
                int intDecision = GetLevelDecision(drApprover, objLevel);
                TimelineEventModelV1 objEvent = new TimelineEventModelV1();
                objEvent.Title = objLevel.Name;
                objEvent.Status = intDecision == 1 ? "Approved" : (intDecision == 0 ? "Declined" : "Pending");
                objEvent.EventDate = "";
                objEvent.ApproverName = "";
                objEvent.Remarks = "";
                // Approver, date and remarks are filled only for decided levels; a pending step
                // keeps them blank.
                if (drApprover != null && intDecision != -1)
                {
                    // An approver id of 0 or less gives no name.
                    if (drApprover.Table.Columns.Contains(objLevel.IdColumn) && drApprover[objLevel.IdColumn] != DBNull.Value && Convert.ToInt32(drApprover[objLevel.IdColumn]) > 0)
                    {
                        objEvent.ApproverName = GetEmployeeNameByEmployeeId(drApprover[objLevel.IdColumn].ToString(), "");
                    }
                    if (drApprover.Table.Columns.Contains(objLevel.LastModifiedColumn) && drApprover[objLevel.LastModifiedColumn] != DBNull.Value)
                    {
                        objEvent.EventDate = Convert.ToDateTime(drApprover[objLevel.LastModifiedColumn]).ToString("dd-MMM-yyyy HH:mm");
                    }
                    if (drApprover.Table.Columns.Contains(objLevel.RemarksColumn))
                    {
                        objEvent.Remarks = Convert.ToString(drApprover[objLevel.RemarksColumn]);
                    }
                }
                // Example: "Department Head - Declined by <name> on <date>"; a pending step reads
                // just "Primary Manager - Pending".
                objEvent.Description = objLevel.Name + " - " + objEvent.Status + (objEvent.ApproverName != "" ? " by " + objEvent.ApproverName : "") + (objEvent.EventDate != "" ? " on " + objEvent.EventDate : "");
                objEvents.Add(objEvent);
            }
            return objEvents;
        }

        /// <summary>
        /// The timeline as text, one line per level after the application.
        /// </summary>
        private static string GetWorkFlowDescription(List<TimelineEventModelV1> objEvents)
        {
            // A single event is only the application, meaning no workflow levels applied.
            if (objEvents.Count <= 1)
            {
                return "No approval workflow is set for this request.";
            }
            List<string> lstLines = new List<string>();
            // Starts at 1 to skip the application; remarks, when present, are appended in
            // parentheses.
            for (int intIndex = 1; intIndex < objEvents.Count; intIndex++)
            {
                lstLines.Add(objEvents[intIndex].Description + (string.IsNullOrWhiteSpace(objEvents[intIndex].Remarks) ? "" : " (" + objEvents[intIndex].Remarks + ")"));
            }
            return string.Join(Environment.NewLine, lstLines);
        }

        private DataTable GetLeaveApproverRows(string EmployeeId, string FromDate, string ToDate, string LeaveTypeId)
        {
            // FromDate and ToDate go to the query as the caller's strings, so they must match the
            // stored dates in a form the database accepts.
            return eTime_ReturnDataTableWithParameters("select * from EmployeeLeaveApprovers where EmployeeId=@p0 and LeaveTypeId=@p1 and FromDate=@p2 and ToDate=@p3", "",
                Convert.ToInt32(EmployeeId), Convert.ToInt32(LeaveTypeId), FromDate, ToDate);
        }

        private DataTable GetExpenseClaimApproverRows(string EmployeeId, string InvoiceDate, string InvoiceNumber)
        {
            return eTime_ReturnDataTableWithParameters("select * from Proll_EmployeeExpenseApprover where EmployeeId=@p0 and InvoiceDate=@p1 and InvoiceNumber=@p2", "",
                Convert.ToInt32(EmployeeId), InvoiceDate, InvoiceNumber);
        }

        public string GetWorkFlowStatusForRequestForLeave(string EmployeeId, string FromDate, string ToDate, string LeaveTypeId)
        {
            // The applied date is not needed here, since the text description leaves out the
            // application step.
            return GetWorkFlowDescription(GetWorkFlowTimeline("Leave", Convert.ToInt32(EmployeeId), GetLeaveApproverRows(EmployeeId, FromDate, ToDate, LeaveTypeId), DateTime.MinValue, "Leave Applied", ""));
        }

        public List<TimelineEventModelV1> GetWorkFlowStatusForRequestForLeaveV2(string EmployeeId, string FromDate, string ToDate, string LeaveTypeId, DateTime AppliedDate)
        {
            return GetWorkFlowTimeline("Leave", Convert.ToInt32(EmployeeId), GetLeaveApproverRows(EmployeeId, FromDate, ToDate, LeaveTypeId), AppliedDate, "Leave Applied", "");
        }

        public string GetWorkFlowStatusForRequestForExpenseClaim(string EmployeeId, string InvoiceDate, string InvoiceNumber)
        {
            return GetWorkFlowDescription(GetWorkFlowTimeline("ExpenseClaim", Convert.ToInt32(EmployeeId), GetExpenseClaimApproverRows(EmployeeId, InvoiceDate, InvoiceNumber), DateTime.MinValue, "Expense Claim Submitted", ""));
        }

        public List<TimelineEventModelV1> GetWorkFlowStatusForRequestForExpenseClaimV2(string EmployeeId, string InvoiceDate, string InvoiceNumber, DateTime SubmissionDate, string EmployeeCode, string EmployeeName)
        {
            List<TimelineEventModelV1> objEvents = GetWorkFlowTimeline("ExpenseClaim", Convert.ToInt32(EmployeeId), GetExpenseClaimApproverRows(EmployeeId, InvoiceDate, InvoiceNumber), SubmissionDate, "Expense Claim Submitted", "");
            // The first event's description is replaced by the caller's name and code instead of
            // the name looked up by id.
            objEvents[0].Description = EmployeeName + " (" + EmployeeCode + ")";
            return objEvents;
        }

        /// <summary>
        /// The approval timeline of a request whose approver row is found in ApproverTable by
        /// SqlCondition (the request's key columns, as the caller gives them).
        /// </summary>
        public List<TimelineEventModelV1> GetWorkFlowStatusStepper(string EntityType, string ApproverTable, string EmployeeId, string SqlCondition, DateTime AppliedOn, string Remarks)
        {
            // The table name is put into the SQL text, since a name cannot go as a parameter, so
            // it must pass IsSqlName first.
            if (!IsSqlName(ApproverTable))
            {
                throw new ArgumentException("Invalid table name.");
            }
            // SqlCondition is appended as the caller builds it, with no parameters; an empty
            // condition reads the whole table and the last row returned is used.
            DataTable objApprover = eTime_ReturnDataTableWithParameters("select * from " + ApproverTable + (string.IsNullOrWhiteSpace(SqlCondition) ? "" : " where " + SqlCondition), "");
            // EntityType serves as the WorkFlowType that selects the workflow row.
            return GetWorkFlowTimeline(EntityType, Convert.ToInt32(EmployeeId), objApprover, AppliedOn, "Applied", Remarks);
        }
        #endregion

        #region Request centre

        /// <summary>
        /// The employee's own leave and out-door requests still waiting for approval, and the
        /// number of such requests of his reporting employees.
        /// </summary>
        public EmployeePendingList GetEmployeePendingList(ESSEmployee objESSEmployee)
        {
            EmployeePendingList objPendingList = new EmployeePendingList();
            // His own leave requests still 'Applied', newest first, with the leave type's code and
            // name.
            DataTable objData = eTime_ReturnDataTableWithParameters("select EmployeeLeaveEntries.*, LeaveTypes.LeaveTypeCode, LeaveTypes.LeaveTypeName from EmployeeLeaveEntries inner join LeaveTypes on EmployeeLeaveEntries.LeaveTypeId=LeaveTypes.LeaveTypeId where EmployeeLeaveEntries.EmployeeId=@p0 and EmployeeLeaveEntries.LeaveApplicationStatus='Applied' order by LeaveDate desc", "", objESSEmployee.EmployeeId);
            objPendingList.PendingLeaveEntries = CommonFunction.ConvertDataTable<EmployeeLeaveEntry>(objData);
            objData.Dispose();
            objData = eTime_ReturnDataTableWithParameters("select * from EmployeeSpecialEntries where EmployeeId=@p0 and ODApplicationStatus='Applied' order by SpecialEntryDate desc", "", objESSEmployee.EmployeeId);
            objPendingList.PendingOutDoorEntries = CommonFunction.ConvertDataTable<EmployeeSpecialEntry>(objData);
            objData.Dispose();

            List<object> lstValues = new List<object>();
            // ParameterList turns the reporting employee ids into placeholders and fills
            // lstValues; with no reporting employees it gives "" and both approval counts keep
            // their default.
            string strIn = ParameterList(string.Join(",", objESSEmployee.ReportingEmployees), lstValues);
            if (strIn != "")
            {
                objPendingList.PendingLeaveApprovalCount = eTime_ExecuteScalarIntWithParameters("select count(*) from EmployeeLeaveEntries where LeaveApplicationStatus='Applied' and EmployeeId in (" + strIn + ")", "", lstValues.ToArray());
                // The same lstValues serves both counts because both queries use the same
                // placeholder list.
                objPendingList.PendingOutDoorApprovalCount = eTime_ExecuteScalarIntWithParameters("select count(*) from EmployeeSpecialEntries where ODApplicationStatus='Applied' and EmployeeId in (" + strIn + ")", "", lstValues.ToArray());
            }
            return objPendingList;
        }
        #endregion
    }
}
