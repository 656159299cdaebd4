using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Bills an employee submits against a flexible-benefit salary head
    /// (PRoll_FBPEmployeeProfSubmissionDetails). The payroll pays an approved bill in its
    /// PaidInMonth and counts it against the head's yearly entitlement.
    /// </summary>
    public class FBPEmployeeProfSubmissionDetailsManagement : DatabaseGlobal
    {
        /// <summary>
        /// The employee's bills for one salary head (all heads when SalaryHeadId is 0 or less),
        /// newest invoice first.
        /// </summary>
        public List<FBPEmployeeProfSubmissionDetails> GetFBPEmployeeProfSubmissionDetailsByEmployeeId(int EmployeeId, int SalaryHeadId)
        {
            try
            {
                OpenConnection();
                string Query = "SELECT PRoll_FBPEmployeeProfSubmissionDetails.*, PRoll_SalaryHeads.SalaryHeadName, Employees.EmployeeCode, Employees.EmployeeName FROM (PRoll_FBPEmployeeProfSubmissionDetails INNER JOIN PRoll_SalaryHeads ON PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Employees ON PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId = Employees.EmployeeId WHERE PRoll_FBPEmployeeProfSubmissionDetails.EmployeeId=@p0";
                DataTable dt;
                if (SalaryHeadId > 0)
                    dt = SmartOfficePayroll_FillDataTableWithParameters(Query + " and PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId=@p1 ORDER BY PRoll_FBPEmployeeProfSubmissionDetails.InvoiceDate DESC", "", EmployeeId, SalaryHeadId);
                else
                    dt = SmartOfficePayroll_FillDataTableWithParameters(Query + " ORDER BY PRoll_FBPEmployeeProfSubmissionDetails.InvoiceDate DESC", "", EmployeeId);
                return CommonFunction.ConvertDataTable<FBPEmployeeProfSubmissionDetails>(dt);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Stores a bill. The same invoice number and date can be submitted only once per
        /// employee and head. A bill from the self-service side (IsCameFromWeb false) always
        /// starts unapproved and unpaid; the admin web may store it approved for a pay month.
        /// </summary>
        public void AddFBPEmployeeProfSubmissionDetails(FBPEmployeeProfSubmissionDetails objDetails, bool IsCameFromWeb = false)
        {
            try
            {
                OpenConnection();
                if (objDetails.SalaryHeadId <= 0)
                    throw new Exception("Please select the reimbursement head.");
                if (objDetails.SubmittedProffAmount <= 0)
                    throw new Exception("Amount should be greater than zero.");
                int Count = SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_FBPEmployeeProfSubmissionDetails where EmployeeId=@p0 and SalaryHeadId=@p1 and InvoiceNumber=@p2 and InvoiceDate=@p3", "",
                    objDetails.EmployeeId, objDetails.SalaryHeadId, objDetails.InvoiceNumber ?? "", objDetails.InvoiceDate);
                if (Count > 0)
                    throw new Exception("Duplicate bill for the InvoiceNumber and InvoiceDate.");

                bool IsApproved = IsCameFromWeb && objDetails.IsApproved;
                DateTime PaidInMonth = IsCameFromWeb && objDetails.PaidInMonth != DateTime.MinValue ? objDetails.PaidInMonth : new DateTime(1900, 1, 1);
                string Query = "INSERT INTO PRoll_FBPEmployeeProfSubmissionDetails (EmployeeId, SalaryHeadId, SubmittedProffAmount, AttchedFileName, IsApproved, LastModifiedDate, LastModifiedBy, Remarks, InvoiceNumber, InvoiceDate, PaidInMonth) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)";
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Query, "", objDetails.EmployeeId, objDetails.SalaryHeadId, objDetails.SubmittedProffAmount, objDetails.AttchedFileName ?? "",
                    IsApproved, objDetails.LastModifiedDate == DateTime.MinValue ? DateTime.Now : objDetails.LastModifiedDate, objDetails.LastModifiedBy ?? "", objDetails.Remarks ?? "",
                    objDetails.InvoiceNumber ?? "", objDetails.InvoiceDate, PaidInMonth);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Deletes a bill that is not approved yet; an approved bill is paid through payroll and
        /// cannot be deleted.
        /// </summary>
        public void DeleteFBPEmployeeProfSubmissionDetails(int FBPEmployeeProfSubmissionId)
        {
            try
            {
                OpenConnection();
                if (SmartOfficePayroll_ExecuteScalarIntWithParameters("select count(*) from PRoll_FBPEmployeeProfSubmissionDetails where FBPEmployeeProfSubmissionId=@p0 and IsApproved=1", "", FBPEmployeeProfSubmissionId) > 0)
                    throw new Exception("Bill cannot be deleted, Since it is already approved.");
                SmartOfficePayroll_ExecuteNonQueryWithParameters("DELETE FROM PRoll_FBPEmployeeProfSubmissionDetails WHERE FBPEmployeeProfSubmissionId=@p0", "", FBPEmployeeProfSubmissionId);
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
