using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Salary advances applied for from the self-service portal (PRoll_EmployeeAdvance). An
    /// advance is recovered by the payroll from its installment rows in
    /// PRoll_EmployeeAdvancePaymentDetails; those rows are written only when the advance is
    /// finally approved, so a pending or declined advance is never recovered.
    /// </summary>
    public class EmployeeAdvanceManagement : DatabaseGlobal
    {
        const string EmployeeAdvanceSelect = "SELECT PRoll_EmployeeAdvance.*, Employees.EmployeeCode, Employees.EmployeeName, PRoll_Advance.AdvanceName FROM (PRoll_EmployeeAdvance INNER JOIN Employees ON PRoll_EmployeeAdvance.EmployeeId = Employees.EmployeeId) LEFT OUTER JOIN PRoll_Advance ON PRoll_EmployeeAdvance.AdvanceId = PRoll_Advance.AdvanceId";

        /// <summary>
        /// Stores a new application. It starts unapproved; the recovery months must not be in a
        /// locked payroll month.
        /// </summary>
        public string AddEmployeeAdvance(EmployeeAdvance objEmployeeAdvance)
        {
            try
            {
                OpenConnection();
                if (objEmployeeAdvance.PrincipalAmount <= 0)
                    return "Advance amount should be greater than zero.";
                if (objEmployeeAdvance.NoOfInstallement <= 0)
                    return "Number of installments should be greater than zero.";

                PRoll_MonthManagement PRoll_MonthManagement = new PRoll_MonthManagement();
                if (PRoll_MonthManagement.IsAttendanceLocked(objEmployeeAdvance.RecoverFrom.ToString("yyyy-MM-dd")))
                    return "Payroll is locked for the selected Month.";

                if (objEmployeeAdvance.LumpSum <= 0)
                    objEmployeeAdvance.LumpSum = objEmployeeAdvance.PrincipalAmount;
                if (objEmployeeAdvance.IssueDate == DateTime.MinValue)
                    objEmployeeAdvance.IssueDate = DateTime.Now.Date;

                string Query = "INSERT INTO PRoll_EmployeeAdvance (EmployeeId, AdvanceId, IssueDate, PrincipalAmount, RateOfInterest, RecoverFrom, IsNoToRecover, LumpSum, NoOfInstallement, Remarks, LastModifiedOn, LastModifiedBy, AppliedOn, ApprovalStatus, IsApproved, ApprovedBy, ApprovedOn, ManagerRemarks) " +
                               "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17)";
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Query, "",
                    objEmployeeAdvance.EmployeeId, objEmployeeAdvance.AdvanceId, objEmployeeAdvance.IssueDate.Date, objEmployeeAdvance.PrincipalAmount,
                    objEmployeeAdvance.RateOfInterest, objEmployeeAdvance.RecoverFrom.Date, false, objEmployeeAdvance.LumpSum, objEmployeeAdvance.NoOfInstallement,
                    objEmployeeAdvance.Remarks ?? "", objEmployeeAdvance.LastModifiedOn == DateTime.MinValue ? DateTime.Now : objEmployeeAdvance.LastModifiedOn,
                    objEmployeeAdvance.LastModifiedBy ?? "", objEmployeeAdvance.AppliedOn == DateTime.MinValue ? DateTime.Now : objEmployeeAdvance.AppliedOn,
                    string.IsNullOrWhiteSpace(objEmployeeAdvance.ApprovalStatus) ? "Applied" : objEmployeeAdvance.ApprovalStatus, false, "",
                    new DateTime(1900, 1, 1), "");
                return "Advance Applied Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Finds the id of an application by its details; the newest row wins when several
        /// match. Returns 0 when none matches.
        /// </summary>
        public int GetEmployeeAdvanceByEmployeeAdvanceId(int EmployeeId, int AdvanceId, string IssueDate, decimal PrincipalAmount, string RecoverFrom, int NoOfInstallement)
        {
            try
            {
                OpenConnection();
                string Query = "SELECT TOP 1 EmployeeAdvanceId FROM PRoll_EmployeeAdvance WHERE EmployeeId=@p0 and AdvanceId=@p1 and IssueDate=@p2 and PrincipalAmount=@p3 and RecoverFrom=@p4 and NoOfInstallement=@p5 ORDER BY EmployeeAdvanceId DESC";
                return SmartOfficePayroll_ExecuteScalarIntWithParameters(Query, "", EmployeeId, AdvanceId, Convert.ToDateTime(IssueDate).Date, PrincipalAmount, Convert.ToDateTime(RecoverFrom).Date, NoOfInstallement);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Advances matching a filter expression over PRoll_EmployeeAdvance and Employees, for
        /// example "Employees.EmployeeId=12", in the given order ("IssueDate desc"). A blank
        /// filter or order is left out.
        /// </summary>
        public List<EmployeeAdvance> GetEmployeeAdvances(string Condition, string OrderBy)
        {
            try
            {
                OpenConnection();
                string Query = EmployeeAdvanceSelect;
                if (!string.IsNullOrWhiteSpace(Condition))
                    Query = Query + " WHERE " + Condition;
                if (!string.IsNullOrWhiteSpace(OrderBy))
                    Query = Query + " ORDER BY " + OrderBy;
                DataTable dt = new DataTable();
                SmartOfficePayroll_FillDataTable(Query, "", dt, "");
                return CommonFunction.ConvertDataTable<EmployeeAdvance>(dt);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Advances of the listed employees for a manager's approval list, newest first. An empty
        /// list gives no rows.
        /// </summary>
        public List<EmployeeAdvance> GetEmployeeAdvanceDetails_ESS(string EmployeeIds)
        {
            return new EmployeeAdvanceExpenseClaimManagement().GetRowsOfEmployees<EmployeeAdvance>(EmployeeAdvanceSelect +
                " WHERE Employees.RecordStatus=1 and PRoll_EmployeeAdvance.EmployeeId in ({0}) ORDER BY PRoll_EmployeeAdvance.AppliedOn DESC", EmployeeIds);
        }

        /// <summary>
        /// One advance by id; EmployeeAdvanceId is 0 on the returned object when none exists.
        /// </summary>
        public EmployeeAdvance GetEmployeeAdvanceDetails(int EmployeeAdvanceId)
        {
            return new EmployeeAdvanceExpenseClaimManagement().GetEntityById<EmployeeAdvance>(EmployeeAdvanceSelect + " WHERE PRoll_EmployeeAdvance.EmployeeAdvanceId=@p0", EmployeeAdvanceId);
        }

        /// <summary>
        /// Applies a manager's decision. The decision is recorded at the manager's approval
        /// levels; the advance itself changes only when the decision is final (declined, or
        /// approved by every level the workflow needs). A final approval writes the installment
        /// rows the payroll recovers. Only the admin web (IsCameFromWeb) may change the amount,
        /// installments and recovery month at the same time.
        /// </summary>
        public string UpdateEmployeeAdvance(EmployeeAdvance objEmployeeAdvance, bool IsCameFromWeb = false)
        {
            try
            {
                OpenConnection();
                EmployeeAdvance objStored = GetEmployeeAdvanceDetails(objEmployeeAdvance.EmployeeAdvanceId);
                if (objStored.EmployeeAdvanceId == 0)
                    throw new Exception("Employee advance does not exist with id " + objEmployeeAdvance.EmployeeAdvanceId.ToString() + ".");
                if (SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_EmployeeAdvancePaymentDetails where EmployeeAdvanceId=@p0 and IsRecovered=1", "", objStored.EmployeeAdvanceId) > 0)
                    throw new Exception("Advance cannot be updated, Since its recovery has already started.");

                if (IsCameFromWeb)
                {
                    objStored.PrincipalAmount = objEmployeeAdvance.PrincipalAmount;
                    objStored.LumpSum = objEmployeeAdvance.LumpSum > 0 ? objEmployeeAdvance.LumpSum : objEmployeeAdvance.PrincipalAmount;
                    objStored.NoOfInstallement = objEmployeeAdvance.NoOfInstallement;
                    objStored.RecoverFrom = objEmployeeAdvance.RecoverFrom;
                }

                bool IsApproved = objEmployeeAdvance.IsApproved;
                if (IsApproved && new PRoll_MonthManagement().IsAttendanceLocked(objStored.RecoverFrom.ToString("yyyy-MM-dd")))
                    throw new Exception("Payroll is locked for the selected Month.");

                string ManagerId = string.IsNullOrWhiteSpace(objEmployeeAdvance.LastModifiedBy_EmployeeId) ? "0" : objEmployeeAdvance.LastModifiedBy_EmployeeId;
                string Query = "UPDATE PRoll_EmployeeAdvance SET IsApproved=@p0, ApprovalStatus=@p1, ApprovedBy=@p2, ApprovedOn=@p3, ManagerRemarks=@p4, LastModifiedBy=@p5, LastModifiedOn=@p6, PrincipalAmount=@p7, LumpSum=@p8, NoOfInstallement=@p9, RecoverFrom=@p10 WHERE EmployeeAdvanceId=@p11";
                bool IsFinal = new EmployeeAdvanceExpenseClaimManagement().SaveFinalDecision("SalaryAdvance", "PRoll_EmployeeAdvance_Approver", objStored.EmployeeId, objStored, IsApproved, ManagerId,
                    objEmployeeAdvance.ApprovedBy, objEmployeeAdvance.ApprovedOn, objEmployeeAdvance.ManagerRemarks, Query,
                    objEmployeeAdvance.LastModifiedBy ?? "", objEmployeeAdvance.LastModifiedOn == DateTime.MinValue ? DateTime.Now : objEmployeeAdvance.LastModifiedOn,
                    objStored.PrincipalAmount, objStored.LumpSum, objStored.NoOfInstallement, objStored.RecoverFrom.Date, objStored.EmployeeAdvanceId);
                if (!IsFinal)
                    return "Advance Updated Successfully.";

                // The schedule is rebuilt on every final decision, so a declined advance has none.
                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_EmployeeAdvancePaymentDetails WHERE EmployeeAdvanceId=@p0 and IsRecovered=0", "", objStored.EmployeeAdvanceId);
                if (IsApproved)
                    AddEmployeeAdvancePaymentDetails(objStored);
                return "Advance Updated Successfully.";
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Writes one installment row per month from RecoverFrom. The amount is LumpSum split
        /// evenly and rounded to whole rupees; the last installment takes the remainder, for
        /// example 10000 over 3 months gives 3333, 3333 and 3334.
        /// </summary>
        void AddEmployeeAdvancePaymentDetails(EmployeeAdvance objEmployeeAdvance)
        {
            int NoOfInstallement = Math.Max(1, objEmployeeAdvance.NoOfInstallement);
            decimal Installment = Math.Round(objEmployeeAdvance.LumpSum / NoOfInstallement, 0, MidpointRounding.AwayFromZero);
            decimal Remaining = objEmployeeAdvance.LumpSum;
            for (int Month = 0; Month < NoOfInstallement; Month++)
            {
                decimal Amount = Month == NoOfInstallement - 1 ? Remaining : Installment;
                Remaining = Remaining - Amount;
                string Query = "INSERT INTO PRoll_EmployeeAdvancePaymentDetails (EmployeeAdvanceId, EmployeeId, AdvanceId, RecoverMontYear, AmountToRecover, IsRecovered, IsRecoveredInFullSettlement, LastModifiedDate) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)";
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Query, "", objEmployeeAdvance.EmployeeAdvanceId, objEmployeeAdvance.EmployeeId, objEmployeeAdvance.AdvanceId,
                    objEmployeeAdvance.RecoverFrom.Date.AddMonths(Month), Amount, false, false, DateTime.Now);
            }
        }

        /// <summary>
        /// Deletes an advance with its installments and approval record. An advance whose
        /// recovery has started cannot be deleted; with IsCheckApproval an approved one cannot
        /// either. Failures are thrown.
        /// </summary>
        public void DeleteEmployeeAdvance(int EmployeeAdvanceId, bool IsCheckApproval)
        {
            try
            {
                OpenConnection();
                EmployeeAdvance objStored = GetEmployeeAdvanceDetails(EmployeeAdvanceId);
                if (objStored.EmployeeAdvanceId == 0)
                    return;
                if (IsCheckApproval && objStored.IsApproved)
                    throw new Exception("Advance cannot be deleted, Since it is already approved.");
                if (SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_EmployeeAdvancePaymentDetails where EmployeeAdvanceId=@p0 and IsRecovered=1", "", EmployeeAdvanceId) > 0)
                    throw new Exception("Advance cannot be deleted, Since its recovery has already started.");

                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_EmployeeAdvancePaymentDetails WHERE EmployeeAdvanceId=@p0", "", EmployeeAdvanceId);
                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_EmployeeAdvance_Approver WHERE EmployeeId=@p0 and AdvanceId=@p1 and RecoverFrom=@p2", "", objStored.EmployeeId, objStored.AdvanceId, objStored.RecoverFrom);
                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_EmployeeAdvance WHERE EmployeeAdvanceId=@p0", "", EmployeeAdvanceId);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// The installment schedule of one advance, month by month.
        /// </summary>
        public List<EmployeeAdvancePaymentDetails> GetEmployeeMonthlyPremium(int EmployeeAdvanceId)
        {
            try
            {
                OpenConnection();
                string Query = "SELECT PRoll_EmployeeAdvancePaymentDetails.RecoverMontYear, PRoll_EmployeeAdvancePaymentDetails.AmountToRecover, PRoll_Advance.AdvanceName FROM PRoll_EmployeeAdvancePaymentDetails LEFT OUTER JOIN PRoll_Advance ON PRoll_EmployeeAdvancePaymentDetails.AdvanceId = PRoll_Advance.AdvanceId WHERE PRoll_EmployeeAdvancePaymentDetails.EmployeeAdvanceId=@p0 ORDER BY PRoll_EmployeeAdvancePaymentDetails.RecoverMontYear";
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "", EmployeeAdvanceId);
                return CommonFunction.ConvertDataTable<EmployeeAdvancePaymentDetails>(dt);
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
