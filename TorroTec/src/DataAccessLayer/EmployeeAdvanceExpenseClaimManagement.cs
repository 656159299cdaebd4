using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Expense advances against approved travel requests (PRoll_EmployeeExpenseAdvance) and the
    /// receipts an employee submits against them (PRoll_EmployeeExpenseAdvanceReceipt). Both go
    /// through the multi-level approval of EmployeeManagement. An approved receipt is taken off
    /// the advance's PendingReceiptAmount.
    /// </summary>
    public class EmployeeAdvanceExpenseClaimManagement : DatabaseGlobal
    {
        const string AdvanceSelect = "SELECT PRoll_EmployeeExpenseAdvance.*, Employees.EmployeeCode, Employees.EmployeeName, Proll_EmployeeTravelRequest.TripName FROM (PRoll_EmployeeExpenseAdvance INNER JOIN Employees ON PRoll_EmployeeExpenseAdvance.EmployeeId = Employees.EmployeeId) LEFT OUTER JOIN Proll_EmployeeTravelRequest ON PRoll_EmployeeExpenseAdvance.EmployeeTravelRequestID = Proll_EmployeeTravelRequest.EmployeeTravelRequestID";
        const string ReceiptSelect = "SELECT PRoll_EmployeeExpenseAdvanceReceipt.*, Employees.EmployeeCode, Employees.EmployeeName, PRoll_EmployeeExpenseAdvance.AdvanceType FROM (PRoll_EmployeeExpenseAdvanceReceipt INNER JOIN Employees ON PRoll_EmployeeExpenseAdvanceReceipt.EmployeeId = Employees.EmployeeId) LEFT OUTER JOIN PRoll_EmployeeExpenseAdvance ON PRoll_EmployeeExpenseAdvanceReceipt.EmployeeExpenseAdvanceId = PRoll_EmployeeExpenseAdvance.EmployeeExpenseAdvanceId";

        private static string ParameterList(int Count, int First = 0)
        {
            return string.Join(",", Enumerable.Range(First, Count).Select(Index => "@p" + Index.ToString()));
        }

        private static decimal ToDecimal(string Value)
        {
            decimal Amount;
            return decimal.TryParse(Value, out Amount) ? Amount : 0;
        }

        /// <summary>
        /// Rows of Query for a comma-separated employee id list, of which only the whole numbers
        /// count (for example "3, 7,x" gives 3 and 7); the ids go in as parameters at the {0} of
        /// Query. An empty list gives no rows.
        /// </summary>
        internal List<T> GetRowsOfEmployees<T>(string Query, string EmployeeIds) where T : new()
        {
            List<int> Ids = new List<int>();
            foreach (string Item in (EmployeeIds ?? "").Split(','))
            {
                int Id;
                if (int.TryParse(Item.Trim(), out Id))
                    Ids.Add(Id);
            }
            if (Ids.Count == 0)
                return new List<T>();
            try
            {
                OpenConnection();
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(string.Format(Query, ParameterList(Ids.Count)), "", Ids.Cast<object>().ToArray());
                return CommonFunction.ConvertDataTable<T>(dt);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// The row of Query (which names the id @p0) as T; an empty T, id 0, when none exists.
        /// With a ManagerId the row shows as approved when that manager's approval level has
        /// approved it.
        /// </summary>
        internal T GetEntityById<T>(string Query, int Id, int ManagerId = 0, string EntityName = "", string ApproverTableName = "") where T : class, new()
        {
            T objEntity;
            try
            {
                OpenConnection();
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "", Id);
                objEntity = CommonFunction.ConvertDataTable<T>(dt).FirstOrDefault();
            }
            finally
            {
                CloseConnection();
            }
            if (objEntity == null)
                return new T();
            if (ManagerId > 0)
                new EmployeeManagement().GetEntityApproverStatus(new List<T> { objEntity }, EntityName, ApproverTableName, ManagerId.ToString(), false);
            return objEntity;
        }

        /// <summary>
        /// Records a manager's decision at his approval levels and, when it is final (declined,
        /// or approved by every level the workflow needs), writes it to the request's row with
        /// UpdateQuery: @p0 to @p4 take IsApproved, "Approved" or "Decline", ApprovedBy,
        /// ApprovedOn (now when not given) and the remarks, the further parameters Values.
        /// Returns whether the decision was final.
        /// </summary>
        internal bool SaveFinalDecision(string EntityName, string ApproverTableName, int EmployeeId, object objStored, bool IsApproved, string ManagerId,
                                        string ApprovedBy, DateTime ApprovedOn, string ManagerRemarks, string UpdateQuery, params object[] Values)
        {
            if (!new EmployeeManagement().ApproveMultiApproverEntity(EntityName, ApproverTableName, EmployeeId, objStored, IsApproved, ManagerId, ManagerRemarks))
                return false;
            object[] DecisionValues = { IsApproved, IsApproved ? "Approved" : "Decline", ApprovedBy ?? "", ApprovedOn == DateTime.MinValue ? DateTime.Now : ApprovedOn, ManagerRemarks ?? "" };
            SmartOfficePayroll_ExecuteNonQueryWithParameters(UpdateQuery, "", DecisionValues.Concat(Values).ToArray());
            return true;
        }

        #region Expense advance

        /// <summary>
        /// Expense advances of the listed employees, newest first. An empty list gives no rows.
        /// </summary>
        public List<AdvanceExpenseClaimDetails> GetAdvanceExpenseClaimDetails(string EmployeeIds)
        {
            return GetRowsOfEmployees<AdvanceExpenseClaimDetails>(AdvanceSelect + " WHERE PRoll_EmployeeExpenseAdvance.EmployeeId in ({0}) ORDER BY PRoll_EmployeeExpenseAdvance.AppliedOn DESC", EmployeeIds);
        }

        /// <summary>
        /// Stores a new expense advance. The travel request must be the employee's own and
        /// approved, and the same advance type can be asked for only once per trip while an
        /// earlier request is not declined.
        /// </summary>
        public string AddEmployeeAdvanceExpenseClaim(AdvanceExpenseClaimDetails objAdvance)
        {
            try
            {
                OpenConnection();
                if (objAdvance.Amount <= 0)
                    return "Advance amount should be greater than zero.";
                if (string.IsNullOrWhiteSpace(objAdvance.AdvanceType))
                    return "Please Select Advance Type.";

                int TripCount = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from Proll_EmployeeTravelRequest where EmployeeTravelRequestID=@p0 and EmployeeId=@p1 and IsApproved=1", "", objAdvance.EmployeeTravelRequestID, objAdvance.EmployeeId);
                if (TripCount == 0)
                    return "Travel Request is not yet Approved.";

                int Count = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_EmployeeExpenseAdvance where EmployeeId=@p0 and EmployeeTravelRequestID=@p1 and AdvanceType=@p2 and EmployeeClaimStatus<>'Decline'", "", objAdvance.EmployeeId, objAdvance.EmployeeTravelRequestID, objAdvance.AdvanceType);
                if (Count > 0)
                    return "Advance of this type is already applied for the selected trip.";

                string Query = "INSERT INTO PRoll_EmployeeExpenseAdvance (EmployeeId, EmployeeTravelRequestID, AdvanceType, Amount, ModeOfPayment, PayrollMonth, AppliedOn, IsApproved, ApprovedBy, ApprovedOn, EmployeeRemarks, ManagerRemarks, EmployeeClaimStatus, PendingReceiptAmount, RecoveredBalanceAmount, RecoveredBalanceAmountOn, BalanceRecoveredPayrollMonth, LastModifiedBy_EmployeeId) " +
                               "VALUES (" + ParameterList(18) + ")";
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Query, "", objAdvance.EmployeeId, objAdvance.EmployeeTravelRequestID, objAdvance.AdvanceType,
                    objAdvance.Amount, objAdvance.ModeOfPayment ?? "", objAdvance.PayrollMonth, objAdvance.AppliedOn == DateTime.MinValue ? DateTime.Now : objAdvance.AppliedOn,
                    false, objAdvance.ApprovedBy ?? "", objAdvance.ApprovedOn, objAdvance.EmployeeRemarks ?? "", objAdvance.ManagerRemarks ?? "",
                    string.IsNullOrWhiteSpace(objAdvance.EmployeeClaimStatus) ? "Applied" : objAdvance.EmployeeClaimStatus,
                    string.IsNullOrWhiteSpace(objAdvance.PendingReceiptAmount) ? objAdvance.Amount.ToString() : objAdvance.PendingReceiptAmount,
                    string.IsNullOrWhiteSpace(objAdvance.RecoveredBalanceAmount) ? "0" : objAdvance.RecoveredBalanceAmount,
                    objAdvance.RecoveredBalanceAmountOn, objAdvance.BalanceRecoveredPayrollMonth, objAdvance.EmployeeId.ToString());
                return "Advance Expense Claim Added Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// The id of the newest advance with the given employee, trip, type and amount; 0 when
        /// none matches.
        /// </summary>
        public int GetEmployeeExpenseAdvanceId(AdvanceExpenseClaimDetails objAdvance)
        {
            try
            {
                OpenConnection();
                string Query = "select top 1 EmployeeExpenseAdvanceId from PRoll_EmployeeExpenseAdvance where EmployeeId=@p0 and EmployeeTravelRequestID=@p1 and AdvanceType=@p2 and Amount=@p3 order by EmployeeExpenseAdvanceId desc";
                return SmartOfficePayroll_ExecuteScalarIntWithParameters(Query, "", objAdvance.EmployeeId, objAdvance.EmployeeTravelRequestID, objAdvance.AdvanceType ?? "", objAdvance.Amount);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// One advance by id; EmployeeExpenseAdvanceId is 0 when none exists. With a ManagerId
        /// the advance shows as approved when that manager's approval level has approved it.
        /// </summary>
        public AdvanceExpenseClaimDetails GetEmployeeAdvanceExpenseClaimDetails(int EmployeeExpenseAdvanceId, int ManagerId)
        {
            return GetEntityById<AdvanceExpenseClaimDetails>(AdvanceSelect + " WHERE PRoll_EmployeeExpenseAdvance.EmployeeExpenseAdvanceId=@p0", EmployeeExpenseAdvanceId,
                ManagerId, "AdvanceExpenseClaim", "PRoll_EmployeeExpenseAdvance_Approver");
        }

        /// <summary>
        /// The employee who asked for an advance; 0 when the advance does not exist.
        /// </summary>
        public int GetEmployeeIdByEmployeeExpenseAdvanceId(int EmployeeExpenseAdvanceId)
        {
            try
            {
                OpenConnection();
                return SmartOfficePayroll_ExecuteScalarIntWithParameters("select EmployeeId from PRoll_EmployeeExpenseAdvance where EmployeeExpenseAdvanceId=@p0", "", EmployeeExpenseAdvanceId);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Applies a manager's decision. It is recorded at the manager's approval levels; the
        /// advance changes only when the decision is final (declined, or approved by every level
        /// the workflow needs). An approval fixes the payroll month the advance is paid in, which
        /// must not be locked.
        /// </summary>
        public string UpdateEmployeeAdvanceExpenseClaimByManager(AdvanceExpenseClaimDetails objAdvance, bool IsCameFromWeb = false)
        {
            try
            {
                OpenConnection();
                AdvanceExpenseClaimDetails objStored = GetEmployeeAdvanceExpenseClaimDetails(objAdvance.EmployeeExpenseAdvanceId, 0);
                if (objStored.EmployeeExpenseAdvanceId == 0)
                    return "Advance Expense Claim does not exist with id " + objAdvance.EmployeeExpenseAdvanceId.ToString() + ".";

                bool IsApproved = objAdvance.IsApproved;
                DateTime PayrollMonth = objAdvance.PayrollMonth == DateTime.MinValue ? objStored.PayrollMonth : objAdvance.PayrollMonth;
                if (IsApproved && PayrollMonth.Year > 1900 && new PRoll_MonthManagement().IsAttendanceLocked(PayrollMonth.ToString("yyyy-MM-dd")))
                    return "Payroll is locked for the selected Month.";

                string ManagerId = string.IsNullOrWhiteSpace(objAdvance.LastModifiedBy_EmployeeId) ? "0" : objAdvance.LastModifiedBy_EmployeeId;

                // Only the admin web may change the advance amount while deciding; the pending
                // receipt amount follows it.
                decimal Amount = IsCameFromWeb && objAdvance.Amount > 0 ? objAdvance.Amount : objStored.Amount;
                string PendingReceiptAmount = IsCameFromWeb && objAdvance.Amount > 0 ? (objAdvance.Amount - (objStored.Amount - ToDecimal(objStored.PendingReceiptAmount))).ToString() : objStored.PendingReceiptAmount;

                string Query = "UPDATE PRoll_EmployeeExpenseAdvance SET IsApproved=@p0, EmployeeClaimStatus=@p1, ApprovedBy=@p2, ApprovedOn=@p3, ManagerRemarks=@p4, PayrollMonth=@p5, ModeOfPayment=@p6, LastModifiedBy_EmployeeId=@p7, Amount=@p8, PendingReceiptAmount=@p9 WHERE EmployeeExpenseAdvanceId=@p10";
                SaveFinalDecision("AdvanceExpenseClaim", "PRoll_EmployeeExpenseAdvance_Approver", objStored.EmployeeId, objStored, IsApproved, ManagerId,
                    objAdvance.ApprovedBy, objAdvance.ApprovedOn, objAdvance.ManagerRemarks, Query, PayrollMonth,
                    string.IsNullOrWhiteSpace(objAdvance.ModeOfPayment) ? (objStored.ModeOfPayment ?? "") : objAdvance.ModeOfPayment, ManagerId, Amount, PendingReceiptAmount,
                    objStored.EmployeeExpenseAdvanceId);
                return "Advance Expense Claim Updated Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Deletes an advance with its approval record. An advance with receipts cannot be
        /// deleted, nor can an approved one from the self-service side (IsCameFromWeb false).
        /// </summary>
        public string DeleteEmployeeAdvanceExpenseClaim(int EmployeeExpenseAdvanceId, bool IsCameFromWeb = false)
        {
            try
            {
                OpenConnection();
                AdvanceExpenseClaimDetails objStored = GetEmployeeAdvanceExpenseClaimDetails(EmployeeExpenseAdvanceId, 0);
                if (objStored.EmployeeExpenseAdvanceId == 0)
                    return "Advance Expense Claim does not exist.";
                if (!IsCameFromWeb && objStored.IsApproved)
                    return "Advance Expense Claim cannot be deleted, Since it is already approved.";
                if (SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_EmployeeExpenseAdvanceReceipt where EmployeeExpenseAdvanceId=@p0", "", EmployeeExpenseAdvanceId) > 0)
                    return "Advance Expense Claim cannot be deleted, Since receipts are submitted against it.";

                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_EmployeeExpenseAdvance_Approver WHERE EmployeeId=@p0 and AdvanceType=@p1 and Amount=@p2", "", objStored.EmployeeId, objStored.AdvanceType ?? "", objStored.Amount);
                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_EmployeeExpenseAdvance WHERE EmployeeExpenseAdvanceId=@p0", "", EmployeeExpenseAdvanceId);
                return "Advance Expense Claim Deleted Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        #endregion

        #region Receipts

        /// <summary>
        /// Receipts submitted against one advance, newest invoice first.
        /// </summary>
        public List<EmployeeExpenseAdvanceReceipt> GetAdvanceExpenseClaimReceiptDetails(int EmployeeExpenseAdvanceId)
        {
            try
            {
                OpenConnection();
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(ReceiptSelect + " WHERE PRoll_EmployeeExpenseAdvanceReceipt.EmployeeExpenseAdvanceId=@p0 ORDER BY PRoll_EmployeeExpenseAdvanceReceipt.InvoiceDate DESC", "", EmployeeExpenseAdvanceId);
                return CommonFunction.ConvertDataTable<EmployeeExpenseAdvanceReceipt>(dt);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Receipts of the listed employees for a manager's list; with IsShowPendingEntries only
        /// those still waiting for a decision. An empty list gives no rows.
        /// </summary>
        public List<EmployeeExpenseAdvanceReceipt> GetAdvanceExpenseClaimReceiptDetailsByEmployeeIds(string EmployeeIds, bool IsShowPendingEntries)
        {
            string Query = ReceiptSelect + " WHERE PRoll_EmployeeExpenseAdvanceReceipt.EmployeeId in ({0})";
            if (IsShowPendingEntries)
                Query = Query + " and PRoll_EmployeeExpenseAdvanceReceipt.ReceiptClaimStatus='Applied'";
            Query = Query + " ORDER BY PRoll_EmployeeExpenseAdvanceReceipt.AppliedOn DESC";
            return GetRowsOfEmployees<EmployeeExpenseAdvanceReceipt>(Query, EmployeeIds);
        }

        /// <summary>
        /// Stores a receipt against one of the employee's own approved advances. The same
        /// invoice date and amount can be submitted only once per advance.
        /// </summary>
        public string AddAdvanceExpenseClaimReceiptDetails(EmployeeExpenseAdvanceReceipt objReceipt)
        {
            try
            {
                OpenConnection();
                if (objReceipt.Amount <= 0)
                    return "Receipt amount should be greater than zero.";
                int AdvanceCount = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_EmployeeExpenseAdvance where EmployeeExpenseAdvanceId=@p0 and EmployeeId=@p1 and IsApproved=1", "", objReceipt.EmployeeExpenseAdvanceId, objReceipt.EmployeeId);
                if (AdvanceCount == 0)
                    return "Advance Expense Claim is not yet Approved.";
                int Count = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_EmployeeExpenseAdvanceReceipt where EmployeeExpenseAdvanceId=@p0 and InvoiceDate=@p1 and Amount=@p2", "", objReceipt.EmployeeExpenseAdvanceId, objReceipt.InvoiceDate, objReceipt.Amount);
                if (Count > 0)
                    return "Duplicate Receipt for the InvoiceDate and Amount.";

                string Query = "INSERT INTO PRoll_EmployeeExpenseAdvanceReceipt (EmployeeExpenseAdvanceId, EmployeeId, Amount, InvoiceDate, AttchedFileName, EmployeeRemarks, AppliedOn, IsApproved, ApproveOrDeclinedBy, ApprovedOrDeclineOn, ManagerRemarks, ReceiptClaimStatus, LastModifiedBy_EmployeeId) " +
                               "VALUES (" + ParameterList(13) + ")";
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Query, "", objReceipt.EmployeeExpenseAdvanceId, objReceipt.EmployeeId, objReceipt.Amount, objReceipt.InvoiceDate,
                    objReceipt.AttchedFileName ?? "", objReceipt.EmployeeRemarks ?? "", objReceipt.AppliedOn == DateTime.MinValue ? DateTime.Now : objReceipt.AppliedOn,
                    false, objReceipt.ApproveOrDeclinedBy ?? "", objReceipt.ApprovedOrDeclineOn, objReceipt.ManagerRemarks ?? "",
                    string.IsNullOrWhiteSpace(objReceipt.ReceiptClaimStatus) ? "Applied" : objReceipt.ReceiptClaimStatus, objReceipt.EmployeeId.ToString());
                return "Advance Receipt Claim Added Successfully";
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// The id of the newest receipt with the given advance, invoice date and amount; 0 when
        /// none matches.
        /// </summary>
        public int GetEmployeeExpenseAdvanceReceiptId(EmployeeExpenseAdvanceReceipt objReceipt)
        {
            try
            {
                OpenConnection();
                string Query = "select top 1 EmployeeExpenseAdvanceReceiptId from PRoll_EmployeeExpenseAdvanceReceipt where EmployeeExpenseAdvanceId=@p0 and EmployeeId=@p1 and InvoiceDate=@p2 and Amount=@p3 order by EmployeeExpenseAdvanceReceiptId desc";
                return SmartOfficePayroll_ExecuteScalarIntWithParameters(Query, "", objReceipt.EmployeeExpenseAdvanceId, objReceipt.EmployeeId, objReceipt.InvoiceDate, objReceipt.Amount);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// One receipt by id; EmployeeExpenseAdvanceReceiptId is 0 when none exists. With a
        /// ManagerId the receipt shows as approved when that manager's approval level has
        /// approved it.
        /// </summary>
        public EmployeeExpenseAdvanceReceipt GetEmployeeExpenseAdvanceReceipt(int EmployeeExpenseAdvanceReceiptId, int ManagerId)
        {
            return GetEntityById<EmployeeExpenseAdvanceReceipt>(ReceiptSelect + " WHERE PRoll_EmployeeExpenseAdvanceReceipt.EmployeeExpenseAdvanceReceiptId=@p0", EmployeeExpenseAdvanceReceiptId,
                ManagerId, "AdvanceExpenseClaimReceipt", "PRoll_EmployeeExpenseAdvanceReceipt_Approver");
        }

        /// <summary>
        /// Applies a manager's decision on a receipt. It is recorded at the manager's approval
        /// levels; the receipt changes only when the decision is final. The advance's
        /// PendingReceiptAmount is then worked out again from its approved receipts, for example
        /// an advance of 5000 with approved receipts of 1200 and 800 has 3000 pending.
        /// </summary>
        public string UpdateExpenseClaimReceiptDetails(EmployeeExpenseAdvanceReceipt objReceipt, bool IsCameFromWeb = false)
        {
            try
            {
                OpenConnection();
                EmployeeExpenseAdvanceReceipt objStored = GetEmployeeExpenseAdvanceReceipt(objReceipt.EmployeeExpenseAdvanceReceiptId, 0);
                if (objStored.EmployeeExpenseAdvanceReceiptId == 0)
                    return "Advance Receipt Claim does not exist with id " + objReceipt.EmployeeExpenseAdvanceReceiptId.ToString() + ".";

                bool IsApproved = objReceipt.IsApproved;
                string ManagerId = string.IsNullOrWhiteSpace(objReceipt.LastModifiedBy_EmployeeId) ? "0" : objReceipt.LastModifiedBy_EmployeeId;
                string Query = "UPDATE PRoll_EmployeeExpenseAdvanceReceipt SET IsApproved=@p0, ReceiptClaimStatus=@p1, ApproveOrDeclinedBy=@p2, ApprovedOrDeclineOn=@p3, ManagerRemarks=@p4, LastModifiedBy_EmployeeId=@p5 WHERE EmployeeExpenseAdvanceReceiptId=@p6";
                if (SaveFinalDecision("AdvanceExpenseClaimReceipt", "PRoll_EmployeeExpenseAdvanceReceipt_Approver", objStored.EmployeeId, objStored, IsApproved, ManagerId,
                        objReceipt.ApproveOrDeclinedBy, objReceipt.ApprovedOrDeclineOn, objReceipt.ManagerRemarks, Query, ManagerId, objStored.EmployeeExpenseAdvanceReceiptId))
                    UpdatePendingReceiptAmount(objStored.EmployeeExpenseAdvanceId);
                return "Advance Receipt Claim Updated Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        void UpdatePendingReceiptAmount(int EmployeeExpenseAdvanceId)
        {
            decimal AdvanceAmount = SmartOfficePayroll_ExecuteScalarDecimalWithParameters("select Amount from PRoll_EmployeeExpenseAdvance where EmployeeExpenseAdvanceId=@p0", "", EmployeeExpenseAdvanceId);
            decimal ApprovedReceipts = SmartOfficePayroll_ExecuteScalarDecimalWithParameters("select sum(Amount) from PRoll_EmployeeExpenseAdvanceReceipt where EmployeeExpenseAdvanceId=@p0 and IsApproved=1", "", EmployeeExpenseAdvanceId);
            SmartOfficePayroll_ExecuteNonQueryWithParameters("UPDATE PRoll_EmployeeExpenseAdvance SET PendingReceiptAmount=@p0 WHERE EmployeeExpenseAdvanceId=@p1", "", (AdvanceAmount - ApprovedReceipts).ToString(), EmployeeExpenseAdvanceId);
        }

        /// <summary>
        /// Deletes a receipt with its approval record. An approved receipt cannot be deleted from
        /// the self-service side (IsCameFromWeb false); deleting one from the web puts its amount
        /// back on the advance's pending amount.
        /// </summary>
        public string DeleteExpenseClaimReceiptDetails(int EmployeeExpenseAdvanceReceiptId, bool IsCameFromWeb = false)
        {
            try
            {
                OpenConnection();
                EmployeeExpenseAdvanceReceipt objStored = GetEmployeeExpenseAdvanceReceipt(EmployeeExpenseAdvanceReceiptId, 0);
                if (objStored.EmployeeExpenseAdvanceReceiptId == 0)
                    return "Advance Receipt Claim does not exist.";
                if (!IsCameFromWeb && objStored.IsApproved)
                    return "Advance Receipt Claim cannot be deleted, Since it is already approved.";

                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_EmployeeExpenseAdvanceReceipt_Approver WHERE EmployeeExpenseAdvanceId=@p0 and Amount=@p1 and InvoiceDate=@p2", "", objStored.EmployeeExpenseAdvanceId, objStored.Amount, objStored.InvoiceDate);
                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_EmployeeExpenseAdvanceReceipt WHERE EmployeeExpenseAdvanceReceiptId=@p0", "", EmployeeExpenseAdvanceReceiptId);
                if (objStored.IsApproved)
                    UpdatePendingReceiptAmount(objStored.EmployeeExpenseAdvanceId);
                return "Advance Receipt Claim Deleted Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        #endregion
    }
}
