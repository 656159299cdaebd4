/*
 * Builds two payroll reports from data the caller has already loaded. SalaryReconciliation_Click
 * compares one month's earnings and deduction rows with the month before. It sorts each salary
 * head into added, removed or changed tables and returns them in that fixed order.
 * PFChallanReport_Click turns employee, deduction and attendance tables into one challan row per
 * employee. It writes those rows as CSV or as "#~#"-separated text, and in CSV mode adds account
 * totals worked out from rates looked up for the salary month. Neither method throws for a
 * validation failure; the PF report returns a single "Error-" line instead.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using static Payroll;
using ralroNor;
using System.Text;

namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {

        #region Payroll Reports

        /// <summary>
        /// objDataSet.Tables[0] holds earnings rows and Tables[1] the salary head list, with
        /// SalaryHeadId, SalaryHeadName and IsEarning. objDataSetDeduction.Tables[0] holds
        /// deduction rows. Every row is matched to the head list by name, so a row whose head name
        /// is not in that list produces no output. A name listed twice produces the output twice.
        /// </summary>
        public List<DataTable> SalaryReconciliation_Click(DataSet objDataSet, DataSet objDataSetDeduction, string drpToSalaryMonth)
        {
            // The stored SalaryMonthYear values are compared as text, so the month is rewritten as
            // "yyyy-MM-dd" first. An input Convert.ToDateTime cannot parse throws here, and how it
            // is read depends on the current culture.
            drpToSalaryMonth = Convert.ToDateTime(drpToSalaryMonth).ToString("yyyy-MM-dd");
            EmployeeEarningsDetailsDataTable objEmp = new EmployeeEarningsDetailsDataTable();
            EmployeeDeductionDetailsDataTable objEmpDed = new EmployeeDeductionDetailsDataTable();

            #region Process
            DataTable dtCurrentEarnDetails = objDataSet.Tables[0];
            DataTable dtCurrentDeduDetails = objDataSetDeduction.Tables[0];

            // These start as tables with no columns and no rows, so a month with no matches makes
            // the loops below run zero times. CopyToDataTable throws on an empty array, which is
            // why each copy further down is guarded by a Length check.
            DataTable EmployeeResult = new DataTable();
            DataTable EmployeeResult1 = new DataTable();
            DataTable EmployeeResult2 = new DataTable();
            DataTable EmployeeResult3 = new DataTable();
            // result and result1 are this month's earnings and deductions; result2 and result3 are
            // the previous month's. AddMonths(-1) shortens the day to fit the previous month, so
            // the text match only works if both months store the same day number.
            DataRow[] result = dtCurrentEarnDetails.Select("SalaryMonthYear='" + drpToSalaryMonth + "'");
            DataRow[] result1 = dtCurrentDeduDetails.Select("SalaryMonthYear='" + drpToSalaryMonth + "'");
            DataRow[] result2 = dtCurrentEarnDetails.Select("SalaryMonthYear='" + Convert.ToDateTime(drpToSalaryMonth).AddMonths(-1).ToString("yyyy-MM-dd") + "'");
            DataRow[] result3 = dtCurrentDeduDetails.Select("SalaryMonthYear='" + Convert.ToDateTime(drpToSalaryMonth).AddMonths(-1).ToString("yyyy-MM-dd") + "'");

            // This table is read only to confirm a head name and to get IsEarning and SalaryHeadId
            // for it. The amounts always come from the monthly rows.
            DataTable dtSalaryHeadDetails = objDataSet.Tables[1];
            if (result.Length != 0)
                EmployeeResult = result.CopyToDataTable();
            if (result1.Length != 0)
                EmployeeResult1 = result1.CopyToDataTable();
            if (result2.Length != 0)
                EmployeeResult2 = result2.CopyToDataTable();
            if (result3.Length != 0)
                EmployeeResult3 = result3.CopyToDataTable();

            // All three working tables share these seven columns. Rows.Add below fills them by
            // position, so its arguments must stay in this order.
            DataTable dtAddedValue = new DataTable();
            dtAddedValue.Columns.Add("EmployeeCode", typeof(string));
            dtAddedValue.Columns.Add("EmployeeName", typeof(string));
            dtAddedValue.Columns.Add("CompanySName", typeof(string));
            dtAddedValue.Columns.Add("DepartmentSName", typeof(string));
            dtAddedValue.Columns.Add("SalaryHeadName", typeof(string));
            dtAddedValue.Columns.Add("IsEarning", typeof(bool));
            dtAddedValue.Columns.Add("SalaryHeadAmount", typeof(decimal));

            DataTable dtRemovedValue = new DataTable();
            dtRemovedValue.Columns.Add("EmployeeCode", typeof(string));
            dtRemovedValue.Columns.Add("EmployeeName", typeof(string));
            dtRemovedValue.Columns.Add("CompanySName", typeof(string));
            dtRemovedValue.Columns.Add("DepartmentSName", typeof(string));
            dtRemovedValue.Columns.Add("SalaryHeadName", typeof(string));
            dtRemovedValue.Columns.Add("IsEarning", typeof(bool));
            dtRemovedValue.Columns.Add("SalaryHeadAmount", typeof(decimal));

            DataTable dtDifferenceValue = new DataTable();
            dtDifferenceValue.Columns.Add("EmployeeCode", typeof(string));
            dtDifferenceValue.Columns.Add("EmployeeName", typeof(string));
            dtDifferenceValue.Columns.Add("CompanySName", typeof(string));
            dtDifferenceValue.Columns.Add("DepartmentSName", typeof(string));
            dtDifferenceValue.Columns.Add("SalaryHeadName", typeof(string));
            dtDifferenceValue.Columns.Add("IsEarning", typeof(bool));
            dtDifferenceValue.Columns.Add("SalaryHeadAmount", typeof(decimal));


            // The current month's earnings are handled per employee. If the employee had any
            // earnings row last month, each head gets a difference row of current minus previous.
            // If not, the whole amount goes to Added.
            foreach (DataRow row in EmployeeResult.Rows)
            {
                int EmployeeId = Convert.ToInt32(row["EmployeeId"]);
                string SalaryHeadName = Convert.ToString(row["SalaryHeadName"]);
                string EmployeeCode = Convert.ToString(row["EmployeeCode"]);
                string EmployeeName = Convert.ToString(row["EmployeeName"]);
                string CompanySName = Convert.ToString(row["CompanySName"]);
                string DepartmentSName = Convert.ToString(row["DepartmentSName"]);

                DataRow prevEmployee = null;
                if (EmployeeResult2.Rows.Count > 0)
                    prevEmployee = EmployeeResult2.Select("EmployeeId=" + EmployeeId).FirstOrDefault();
                foreach (DataRow dtSalaryHeadDetailsRow in dtSalaryHeadDetails.Rows)
                {
                    int SalaryHeadId = Convert.ToInt32(dtSalaryHeadDetailsRow["SalaryHeadId"]);
                    string SalaryHeadName1 = Convert.ToString(dtSalaryHeadDetailsRow["SalaryHeadName"]);
                    if (SalaryHeadName != SalaryHeadName1)
                        continue;

                    string SalaryHeadName2 = Convert.ToString(dtSalaryHeadDetailsRow["SalaryHeadName"]);
                    // Current earnings rows must carry a non-null amount, because
                    // Convert.ToDecimal throws on DBNull. The deductions loop guards against that,
                    // but this one does not.
                    decimal SalaryHeadAmount = Convert.ToDecimal(row["SalaryHeadAmount"]);
                    bool IsEarning = Convert.ToBoolean(dtSalaryHeadDetailsRow["IsEarning"]);

                    if (prevEmployee != null)
                    {
                        // The lookup uses the head list's SalaryHeadId, not the row's. If the
                        // previous row is missing, its amount counts as 0. For example, 12000 now
                        // against 10000 before gives 2000, and a head new this month with 12000
                        // gives a difference of 12000.
                        DataRow row_old_Value = EmployeeResult2.Select("EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId).FirstOrDefault();
                        decimal SalaryHeadAmount_old_Value = Convert.ToDecimal(row_old_Value == null ? 0 : row_old_Value["SalaryHeadAmount"]);
                        decimal SalaryHeadAmount_Difference_Value = SalaryHeadAmount - SalaryHeadAmount_old_Value;
                        dtDifferenceValue.Rows.Add(EmployeeCode, EmployeeName, CompanySName, DepartmentSName, SalaryHeadName2, IsEarning, SalaryHeadAmount_Difference_Value);
                    }
                    else
                    {
                        dtAddedValue.Rows.Add(EmployeeCode, EmployeeName, CompanySName, DepartmentSName, SalaryHeadName2, IsEarning, SalaryHeadAmount);
                    }
                }

            }

            // Deductions mostly follow the earnings pattern, with two differences. A null amount
            // is read as 0. And when the employee existed last month but this head did not, no row
            // is written at all, where the earnings loop would write the full amount as a
            // difference.
            foreach (DataRow row in EmployeeResult1.Rows)
            {
                int EmployeeId = Convert.ToInt32(row["EmployeeId"]);
                int SalaryHeadId = Convert.ToInt32(row["SalaryHeadId"]);
                string SalaryHeadName = Convert.ToString(row["SalaryHeadName"]);

                string EmployeeCode = Convert.ToString(row["EmployeeCode"]);
                string EmployeeName = Convert.ToString(row["EmployeeName"]);
                string CompanySName = Convert.ToString(row["CompanySName"]);
                string DepartmentSName = Convert.ToString(row["DepartmentSName"]);

                DataRow prevEmployee = null;
                if (EmployeeResult3.Rows.Count > 0)
                    prevEmployee = EmployeeResult3.Select("EmployeeId=" + EmployeeId).FirstOrDefault();
                foreach (DataRow dtSalaryHeadDetailsRow in dtSalaryHeadDetails.Rows)
                {
                    int SalaryHeadId1 = Convert.ToInt32(dtSalaryHeadDetailsRow["SalaryHeadId"]);
                    string SalaryHeadName1 = Convert.ToString(dtSalaryHeadDetailsRow["SalaryHeadName"]);
                    if (SalaryHeadName != SalaryHeadName1)
                        continue;

                    string SalaryHeadName2 = Convert.ToString(dtSalaryHeadDetailsRow["SalaryHeadName"]);
                    decimal SalaryHeadAmount = row["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(row["SalaryHeadAmount"]);
                    bool IsEarning = Convert.ToBoolean(dtSalaryHeadDetailsRow["IsEarning"]);

                    if (prevEmployee != null)
                    {
                        DataRow row_old_Value = null;
                        if (EmployeeResult3.Rows.Count > 0)
                            row_old_Value = EmployeeResult3.Select("EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId1).FirstOrDefault();

                        if (row_old_Value != null)
                        {
                            // Both amounts fall back to 0 when null. For example, 1500 now against
                            // 1200 before writes 300 to the difference table.
                            decimal SalaryHeadAmount_old_Value = row_old_Value["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(row_old_Value["SalaryHeadAmount"]);
                            decimal SalaryHeadAmount_Difference_Value = SalaryHeadAmount - SalaryHeadAmount_old_Value;
                            dtDifferenceValue.Rows.Add(EmployeeCode, EmployeeName, CompanySName, DepartmentSName, SalaryHeadName2, IsEarning, SalaryHeadAmount_Difference_Value);
                        }
                    }
                    else
                    {
                        dtAddedValue.Rows.Add(EmployeeCode, EmployeeName, CompanySName, DepartmentSName, SalaryHeadName2, IsEarning, SalaryHeadAmount);
                    }
                }
            }

            // This pass over last month's earnings catches what vanished. If the employee has no
            // earnings row this month, each of their heads goes to Removed with last month's
            // amount. If the employee is still paid but this head is gone, a negative difference
            // is written. Heads present in both months were already handled in the first loop, so
            // they are skipped here.
            foreach (DataRow row in EmployeeResult2.Rows)
            {
                int EmployeeId = Convert.ToInt32(row["EmployeeId"]);
                int SalaryHeadId = Convert.ToInt32(row["SalaryHeadId"]);
                string SalaryHeadName = Convert.ToString(row["SalaryHeadName"]);

                string EmployeeCode = Convert.ToString(row["EmployeeCode"]);
                string EmployeeName = Convert.ToString(row["EmployeeName"]);
                string CompanySName = Convert.ToString(row["CompanySName"]);
                string DepartmentSName = Convert.ToString(row["DepartmentSName"]);

                DataRow curEmployee = null;
                if (EmployeeResult.Rows.Count > 0)
                    curEmployee = EmployeeResult.Select("EmployeeId=" + EmployeeId).FirstOrDefault();

                // This matches on the previous row's own SalaryHeadId, while the first loop
                // matched on the head list's id. The two passes line up only when those ids agree
                // for the same head name.
                DataRow row_old_Value1 = EmployeeResult.Rows.Count > 0 ? EmployeeResult.Select("EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId).FirstOrDefault() : null;


                if (curEmployee == null)
                {
                    foreach (DataRow dtSalaryHeadDetailsRow in dtSalaryHeadDetails.Rows)
                    {
                        int SalaryHeadId1 = Convert.ToInt32(dtSalaryHeadDetailsRow["SalaryHeadId"]);
                        string SalaryHeadName1 = Convert.ToString(dtSalaryHeadDetailsRow["SalaryHeadName"]);
                        if (SalaryHeadName != SalaryHeadName1)
                            continue;

                        bool IsEarning = Convert.ToBoolean(dtSalaryHeadDetailsRow["IsEarning"]);
                        string SalaryHeadName2 = Convert.ToString(dtSalaryHeadDetailsRow["SalaryHeadName"]);
                        decimal SalaryHeadAmount = row["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(row["SalaryHeadAmount"]);
                        dtRemovedValue.Rows.Add(EmployeeCode, EmployeeName, CompanySName, DepartmentSName, SalaryHeadName2, IsEarning, SalaryHeadAmount);
                    }

                }
                else if (row_old_Value1 == null)
                {
                    decimal SalaryHeadAmount = row["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(row["SalaryHeadAmount"]);
                    decimal SalaryHeadAmount_Difference_Value = 0 - SalaryHeadAmount;
                    // This case reads the head name from the row without checking it against the
                    // head list, and IsEarning is set to true directly. For example, 500 last
                    // month and nothing now gives -500.
                    dtDifferenceValue.Rows.Add(EmployeeCode, EmployeeName, CompanySName, DepartmentSName, SalaryHeadName, true, SalaryHeadAmount_Difference_Value);
                }
            }
            // Mirrors the previous-earnings pass for deductions. An employee with no current
            // deductions gets Removed rows, and a head that disappeared gets a negative difference
            // with IsEarning false.
            foreach (DataRow row in EmployeeResult3.Rows)
            {
                int EmployeeId = Convert.ToInt32(row["EmployeeId"]);
                int SalaryHeadId = Convert.ToInt32(row["SalaryHeadId"]);
                string SalaryHeadName = Convert.ToString(row["SalaryHeadName"]);

                string EmployeeCode = Convert.ToString(row["EmployeeCode"]);
                string EmployeeName = Convert.ToString(row["EmployeeName"]);
                string CompanySName = Convert.ToString(row["CompanySName"]);
                string DepartmentSName = Convert.ToString(row["DepartmentSName"]);

                string SalaryHeadName2 = Convert.ToString(row["SalaryHeadName"]);

                DataRow curEmployee = null;
                if (EmployeeResult1.Rows.Count > 0)
                    curEmployee = EmployeeResult1.Select("EmployeeId=" + EmployeeId).FirstOrDefault();

                DataRow row_old_Value1 = EmployeeResult1.Rows.Count > 0 ? EmployeeResult1.Select("EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId).FirstOrDefault() : null;


                if (curEmployee == null)
                {

                    foreach (DataRow dtSalaryHeadDetailsRow in dtSalaryHeadDetails.Rows)
                    {
                        int SalaryHeadId1 = Convert.ToInt32(dtSalaryHeadDetailsRow["SalaryHeadId"]);
                        string SalaryHeadName1 = Convert.ToString(dtSalaryHeadDetailsRow["SalaryHeadName"]);
                        if (SalaryHeadName != SalaryHeadName1)
                            continue;

                        bool IsEarning = Convert.ToBoolean(dtSalaryHeadDetailsRow["IsEarning"]);
                        string SalaryHeadName22 = Convert.ToString(dtSalaryHeadDetailsRow["SalaryHeadName"]);
                        decimal SalaryHeadAmount = row["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(row["SalaryHeadAmount"]);

                        dtRemovedValue.Rows.Add(EmployeeCode, EmployeeName, CompanySName, DepartmentSName, SalaryHeadName22, IsEarning, SalaryHeadAmount);

                    }
                }
                else if (row_old_Value1 == null)
                {
                    decimal SalaryHeadAmount = row["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(row["SalaryHeadAmount"]);
                    decimal SalaryHeadAmount_Difference_Value = 0 - SalaryHeadAmount;
                    dtDifferenceValue.Rows.Add(EmployeeCode, EmployeeName, CompanySName, DepartmentSName, SalaryHeadName2, false, SalaryHeadAmount_Difference_Value);
                }
            }

            // Each working table is copied row by row into a typed
            // EmployeeEarningsDetailsDataTable. That type's columns are spelled SalaryHadName and
            // SalaryHeadamount, and both the deduction and the earnings rows land in this same
            // type.
            EmployeeEarningsDetailsDataTable EmployeeAdded = new EmployeeEarningsDetailsDataTable();
            foreach (DataRow row in dtAddedValue.Rows)
            {
                EmployeeEarningsDetailsRow mrow = EmployeeAdded.NewEmployeeEarningsDetailsRow();
                mrow.EmployeeCode = row["EmployeeCode"].ToString();
                mrow.EmployeeName = row["EmployeeName"].ToString();
                mrow.CompanySName = row["CompanySName"].ToString();

                mrow.DepartmentSName = row["DepartmentSName"].ToString();
                mrow.SalaryHadName = row["SalaryHeadName"].ToString();
                mrow.SalaryHeadamount = Convert.ToDecimal(row["SalaryHeadAmount"]);
                mrow.IsEarning = Convert.ToBoolean(row["IsEarning"]);
                EmployeeAdded.AddEmployeeEarningsDetailsRow(mrow);
            }

            // Same copy as above for the removed heads.
            EmployeeEarningsDetailsDataTable EmployeeRemoved = new EmployeeEarningsDetailsDataTable();
            foreach (DataRow row in dtRemovedValue.Rows)
            {
                EmployeeEarningsDetailsRow mrow = EmployeeRemoved.NewEmployeeEarningsDetailsRow();
                mrow.EmployeeCode = row["EmployeeCode"].ToString();
                mrow.EmployeeName = row["EmployeeName"].ToString();
                mrow.CompanySName = row["CompanySName"].ToString();

                mrow.DepartmentSName = row["DepartmentSName"].ToString();
                mrow.SalaryHadName = row["SalaryHeadName"].ToString();
                mrow.SalaryHeadamount = Convert.ToDecimal(row["SalaryHeadAmount"]);
                mrow.IsEarning = Convert.ToBoolean(row["IsEarning"]);
                EmployeeRemoved.AddEmployeeEarningsDetailsRow(mrow);
            }

            // Same copy for the difference rows. The amounts keep their sign, so a negative value
            // means a drop from last month.
            EmployeeEarningsDetailsDataTable EmployeeDifference = new EmployeeEarningsDetailsDataTable();
            foreach (DataRow row in dtDifferenceValue.Rows)
            {
                EmployeeEarningsDetailsRow mrow = EmployeeDifference.NewEmployeeEarningsDetailsRow();
                mrow.EmployeeCode = row["EmployeeCode"].ToString();
                mrow.EmployeeName = row["EmployeeName"].ToString();
                mrow.CompanySName = row["CompanySName"].ToString();

                mrow.DepartmentSName = row["DepartmentSName"].ToString();
                mrow.SalaryHadName = row["SalaryHeadName"].ToString();
                mrow.SalaryHeadamount = Convert.ToDecimal(row["SalaryHeadAmount"]);
                mrow.IsEarning = Convert.ToBoolean(row["IsEarning"]);

                EmployeeDifference.AddEmployeeEarningsDetailsRow(mrow);
            }


            // Callers read the result by position: 0 is added, 1 is removed, 2 is difference.
            List<DataTable> Result = new List<DataTable>();
            Result.Add(EmployeeAdded);
            Result.Add(EmployeeRemoved);
            Result.Add(EmployeeDifference);
            #endregion

            return Result;
        }

        /// <summary>
        /// The tables in objDataSet are used by position: 0 employees, 1 PF deduction figures, 2
        /// attendance, 3 company and PF group links. A drp_PFGroup of "0" includes every company.
        /// IsCSVFile switches between comma output with a header and totals, and "#~#"-separated
        /// rows with neither.
        /// </summary>
        public StringBuilder PFChallanReport_Click(DataSet objDataSet, string drp_PFGroup, string drpSalaryMonth, bool IsCSVFile)
        {
            drpSalaryMonth = Convert.ToDateTime(drpSalaryMonth).ToString("yyyy-MM-dd");
            StringBuilder csvResult = new StringBuilder();
            #region Validation
            // Only the empty-dataset case is reported as an error. Once at least one table exists,
            // all four are read by index below.
            if (objDataSet.Tables.Count == 0)
            {
                csvResult.AppendLine("Error-No Employee Exists");
                return csvResult;
            }
            #endregion

            #region Process
            DataTable GetEmployeeDetails = objDataSet.Tables[0];
            DataTable GetEmployeeDeductionDetails = objDataSet.Tables[1];
            DataTable GetEmployeeAttendanceDetails = objDataSet.Tables[2];
            DataTable GetEmployeeDetailsItem = objDataSet.Tables[3];
            
            string ErrorMsg = "";
            PFChallanReportDataTable result = new PFChallanReportDataTable();
            DateTime IpDate = Convert.ToDateTime(drpSalaryMonth);
            foreach (DataRow row in GetEmployeeDetails.Rows)
            {
                // drp_PFGroup is parsed for every employee, and text that is not numeric throws.
                // When it is not 0, an employee is kept only if Tables[3] has a row for both their
                // CompanyId and that group.
                if (Convert.ToInt16(drp_PFGroup) != 0)
                {
                    int CompanyId = Convert.ToInt16(row["CompanyId"]);
                    int PFGroupId = Convert.ToInt16(drp_PFGroup);
                    DataRow CompPFGroupRow = GetEmployeeDetailsItem.Select("CompanyId=" + CompanyId + " and PFGroupId=" + PFGroupId).FirstOrDefault();
                    if (CompPFGroupRow == null)
                        continue;
                }


                PFChallanReportRow resultRow = result.NewPFChallanReportRow();
                // The separator is picked in order: backslash, then slash, then hyphen. The last
                // piece becomes MemberID, so "AB/CDE/123/45" gives "45". A value with no separator
                // is used whole.
                var memberId = row["PFNo"].ToString();
                string[] memberIdSplit = null;
                if (memberId.Contains("\\"))
                    memberIdSplit = memberId.Split('\\');
                else if (memberId.Contains("/"))
                    memberIdSplit = memberId.Split('/');
                else
                    memberIdSplit = memberId.Split('-');

                var uanNo = row["UANNo"].ToString();
                var uanNo1 = uanNo;
                var EmployeeCode = row["EmployeeCode"].ToString();

                resultRow.MemberID = memberIdSplit[memberIdSplit.Length - 1];
                resultRow.UANNo = uanNo;
                resultRow.MemberName = row["EmployeeName"].ToString();
                bool IsInternationalWorker = row["IsInternationalWorker"] == DBNull.Value ? false : Convert.ToBoolean(row["IsInternationalWorker"]);

                bool FlgIsNameFormatIsWrong = false;
                FlgIsNameFormatIsWrong = ContainsSpecialChars(resultRow.MemberName);

                // A missing UAN is checked before the name, so an employee with both problems
                // reports only the UAN. ErrorMsg is never cleared, so a message set here or in the
                // joining checks below stops the run. Any error found in an employee's joining
                // dates is returned at this check when the next employee is read, or after the
                // loop for the last employee.
                if (uanNo1.Trim() == "")
                    ErrorMsg += "UAN Number is not available for EmployeeCode-" + EmployeeCode + "." + Environment.NewLine;
                else if (FlgIsNameFormatIsWrong)
                    ErrorMsg += "Name should not contains Special Character for EmployeeCode-" + EmployeeCode + "." + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(ErrorMsg))
                {
                    csvResult.AppendLine("Error-" + ErrorMsg);
                    return csvResult;
                }

                var EmployeeId = row["EmployeeId"].ToString();
                // DOB and DOJ are converted for every employee before Status is checked, so
                // each must be non-null even for working staff. Convert.ToDateTime throws on
                // DBNull. A missing DOR is taken as DateTime.MinValue.
                DateTime DOB = Convert.ToDateTime(row["DOB"]);
                DateTime DOJ = Convert.ToDateTime(row["DOJ"]);
                DateTime DOR = row["DOR"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["DOR"]);
                var Status = row["Status"].ToString();
                // Joining fields are filled only for employees marked "Working" whose DOJ falls in
                // the salary month and year. Any Gender other than "Male" is written as "F", which
                // takes HusbandName as the relative's name and sets the relation to "S".
                if (Status == "Working" && DOJ.Month == IpDate.Month && DOJ.Year == IpDate.Year)
                {
                    resultRow.DateOfJoiningEPF = row["DateOfJoiningPF"] == DBNull.Value ? "" : Convert.ToDateTime(row["DateOfJoiningPF"]).ToShortDateString();
                    resultRow.Gender = Convert.ToString(row["Gender"]) == "Male" ? "M" : "F";
                    resultRow.FatherHusbandName = resultRow.Gender == "M" ? Convert.ToString(row["FatherName"]) : Convert.ToString(row["HusbandName"]);
                    resultRow.RelationWithMember = resultRow.Gender == "M" ? "F" : "S";
                    resultRow.DOB = Convert.ToDateTime(row["DOB"]).ToString("dd/MM/yyyy");
                    FlgIsNameFormatIsWrong = false;
                    FlgIsNameFormatIsWrong = ContainsSpecialChars(resultRow.FatherHusbandName);

                    // An absent or minimum-value PF joining date falls back to DOJ.
                    // ToShortDateString and Convert.ToDateTime both use the current culture, so
                    // the text written here reads back as the same date in the checks below.
                    if (resultRow.DateOfJoiningEPF == "")
                        resultRow.DateOfJoiningEPF = DOJ.ToShortDateString();
                    else if (Convert.ToDateTime(resultRow.DateOfJoiningEPF) == DateTime.MinValue)
                        resultRow.DateOfJoiningEPF = DOJ.ToShortDateString();

                    resultRow.DateOfJoiningEPS = resultRow.DateOfJoiningEPF;

                    // Only the first failing check adds a message. A joining date later than the
                    // normalized salary-month date plus one month is rejected.
                    if (FlgIsNameFormatIsWrong)
                        ErrorMsg += "Father/Husband Name should not contains Special Character for EmployeeCode-" + EmployeeCode + "." + Environment.NewLine;
                    else if (Convert.ToDateTime(resultRow.DateOfJoiningEPF) > Convert.ToDateTime(drpSalaryMonth).AddMonths(1))
                        ErrorMsg += "DateOfJoiningEPF should not be greater than ECR Month for EmployeeCode-" + EmployeeCode + "." + Environment.NewLine;
                    else if (Convert.ToDateTime(resultRow.DateOfJoiningEPS) > Convert.ToDateTime(drpSalaryMonth).AddMonths(1))
                        ErrorMsg += "DateOfJoiningEPS should not be greater than ECR Month for EmployeeCode-" + EmployeeCode + "." + Environment.NewLine;

                }
                // Exit fields are filled only for "Resigned" employees whose DOR falls in the
                // salary month. ReasonForLeaving is cut down to its first character, and becomes
                // empty when it is null or blank.
                if (Status == "Resigned" && DOR.Month == IpDate.Month && DOR.Year == IpDate.Year)
                {
                    resultRow.DateOfExitingEPF = row["DateOfExitPF"] == DBNull.Value ? "" : Convert.ToDateTime(row["DateOfExitPF"]).ToString("dd/MM/yyyy");
                    resultRow.DateOfExitingEPS = row["DateOfExitPF"] == DBNull.Value ? "" : Convert.ToDateTime(row["DateOfExitPF"]).ToString("dd/MM/yyyy");
                    resultRow.ReasonForLeaving = row["ReasonForLeaving"] == DBNull.Value ? "" : Convert.ToString(row["ReasonForLeaving"]).Trim() == "" ? "" : Convert.ToString(row["ReasonForLeaving"]).Substring(0, 1);


                    // Only the EPF exit date falls back to DOR. The EPS exit date stays empty when
                    // DateOfExitPF is null.
                    if (resultRow.DateOfExitingEPF == "")
                        resultRow.DateOfExitingEPF = DOR.ToString("dd/MM/yyyy");
                    else if (DateTime.ParseExact(resultRow.DateOfExitingEPF, "dd/MM/yyyy", null) == DateTime.MinValue)
                        resultRow.DateOfExitingEPF = DOR.ToString("dd/MM/yyyy");
                }

                // An employee with no PF deduction row is skipped and never added to the output,
                // even though the checks above already ran for them.
                DataRow EmployeePFDetails = GetEmployeeDeductionDetails.Select("EmployeeId=" + row["EmployeeId"]?.ToString()).FirstOrDefault();
                if (EmployeePFDetails == null)
                {
                    continue;
                }

                // Convert.ToInt32 on a decimal rounds halves to the even neighbour. So 12345.5
                // becomes 12346 and 12344.5 becomes 12344. EPS and EDLI wages both start from
                // EmployerPFGross.
                resultRow.EPFWage = EmployeePFDetails["PFGrossAmount"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["PFGrossAmount"]);
                resultRow.EPSWage = resultRow.EDLIWage = EmployeePFDetails["EmployerPFGross"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["EmployerPFGross"]);

                // With EmployerPFGross at 20000, a non-international worker gets EPS and EDLI
                // wages of 15000 each. An international worker keeps an EPS wage of 20000 and only
                // EDLI is capped at 15000. The single & evaluates both operands, but for bools the
                // result matches &&.
                if (resultRow.EPSWage > 15000 && IsInternationalWorker == false)
                    resultRow.EDLIWage = resultRow.EPSWage = 15000;
                else if (resultRow.EPSWage > 15000 & IsInternationalWorker == true)
                    resultRow.EDLIWage = 15000;

                resultRow.EPFContriRemitt = EmployeePFDetails["PF_EmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["PF_EmployeePFAmount"]);
                resultRow.EPSContriRemitt = EmployeePFDetails["PFEmployeerPensionFundAmount"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["PFEmployeerPensionFundAmount"]);

                // Only the EPS wage is cleared when there is no pension contribution. EDLI was set
                // separately above, so it keeps its value.
                if(resultRow.EPSContriRemitt ==0 )
                    resultRow.EPSWage = 0;

                resultRow.VolPFContri = EmployeePFDetails["PF_EmployeeVolPFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["PF_EmployeeVolPFAmount"]);

                resultRow.GrossSalaryChallan = EmployeePFDetails["GrossSalaryChallan"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["GrossSalaryChallan"]);
                resultRow.EPF_EPS_DiffContri = EmployeePFDetails["EPF_EPS_DiffContri"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["EPF_EPS_DiffContri"]);
                resultRow.EmprPFContri = EmployeePFDetails["EmprPFContri"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["EmprPFContri"]);
                resultRow.AccNo21Amount = EmployeePFDetails["AccNo21Amount"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["AccNo21Amount"]);


                int EPFContriDue = resultRow.EPFContriRemitt - resultRow.EPSContriRemitt;
                // Both the due and the remitted employer EPF figures are taken from the same
                // PFEmployeerPFAmount column.
                resultRow.EmployerEPFContriDue = EmployeePFDetails["PFEmployeerPFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["PFEmployeerPFAmount"]);
                resultRow.EmployerEPFContriRemitt = EmployeePFDetails["PFEmployeerPFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["PFEmployeerPFAmount"]);
                
                // NCP days are calendar days minus pay days, rounded half to even. So 31 - 28.5 =
                // 2.5 gives 2. With no attendance row the count is 0, and a null in either column
                // throws.
                DataRow EmployeeAttendanceDetails = GetEmployeeAttendanceDetails.Select("EmployeeId=" + EmployeeId).FirstOrDefault();
                if (EmployeeAttendanceDetails !=null)
                    resultRow.NCPDays = Convert.ToInt16( Convert.ToDecimal(EmployeeAttendanceDetails["SalaryCalendarDays"]) - Convert.ToDecimal(EmployeeAttendanceDetails["SalaryPayDays"]));
                else
                    resultRow.NCPDays = 0;
                resultRow.RefundOfAdvance = EmployeePFDetails["RefundOfAdvance"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["RefundOfAdvance"]);
                resultRow.ArrearEPFWage = EmployeePFDetails["ArrearEPFWage"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["ArrearEPFWage"]);
                resultRow.ArrearEPFEEShare = EmployeePFDetails["ArrearEPFEEShare"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["ArrearEPFEEShare"]);
                resultRow.ArrearEPFERShare = EmployeePFDetails["ArrearEPFERShare"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["ArrearEPFERShare"]);
                resultRow.ArrearEPSShare = EmployeePFDetails["ArrearEPSShare"] == DBNull.Value ? 0 : Convert.ToInt32(EmployeePFDetails["ArrearEPSShare"]);
                result.AddPFChallanReportRow(resultRow);
            }

            // This catches a joining-date error raised for the last employee, which the in-loop
            // check never sees. Any error discards every collected row and returns only the
            // message.
            if (!string.IsNullOrWhiteSpace(ErrorMsg))
            {
                csvResult.AppendLine("Error-" + ErrorMsg);
                return csvResult;
            }

            // The header's eleven labels match the order in which the row values are appended
            // below.
            string csvHeader = "UAN,Member Name,Gross Wages,EPF Wages,EPS WAGES,EDLI WAGES,EPF CONTRI REMITTED,EPS CONTRI REMITTED,EPF EPS DIFF REMITTED,NCP DAYS,REFUND OF ADVANCES";

            if (IsCSVFile)
                csvResult.AppendLine(csvHeader);

            // Values are joined with "#~#" and turned into commas only in CSV mode, so text mode
            // keeps the marker as its separator. The EPF column adds voluntary PF to the employee
            // contribution, so 1800 + 200 prints 2000. The diff column adds EmprPFContri to
            // EPF_EPS_DiffContri.
            foreach (DataRow csvrow in result.Rows)
            {
                string valueRow = "";
                valueRow += csvrow["UANNo"].ToString() + "#~#";
                valueRow += csvrow["MemberName"].ToString() + "#~#";
                valueRow += (csvrow["GrossSalaryChallan"].ToString()) + "#~#";
                valueRow += csvrow["EPFWage"].ToString() + "#~#";
                valueRow += csvrow["EPSWage"].ToString() + "#~#";
                valueRow += csvrow["EDLIWage"].ToString() + "#~#";
                valueRow += ((Convert.ToInt64(csvrow["EPFContriRemitt"]) + Convert.ToInt64(csvrow["VolPFContri"]))).ToString() + "#~#";
                valueRow += (Convert.ToInt64(csvrow["EPSContriRemitt"])).ToString() + "#~#";
                valueRow += (Convert.ToDecimal(csvrow["EmprPFContri"]) + Convert.ToDecimal(csvrow["EPF_EPS_DiffContri"])).ToString() + "#~#";
                valueRow += csvrow["NCPDays"].ToString() + "#~#";
                valueRow += csvrow["RefundOfAdvance"].ToString();
                if (IsCSVFile)
                    valueRow = valueRow.Replace("#~#", ",");
                csvResult.AppendLine(valueRow);
            }

            decimal TotalPFGross = 0;
            decimal EPFwages = 0;
            decimal EPSCalculatedBased = 0;
            decimal TotalEmprShare = 0;
            decimal TotalEmpeShare = 0;
            decimal Account1Amount = 0;
            decimal Account1GlobalAmount = 0;
            decimal Account10Amount = 0;
            decimal Account21Amount = 0;
            decimal Account22GlobalMinimumAmount = 0;


            float Account2Percentage = 0;
            float Account21Percentage = 0;
            float Account22Percentage = 0;
            float Account2MinCharges = 0;
            float Account22MinCharges = 0;
            float Account21MinCharges = 0;

            // The rates for the normalized salary month are fetched whether or not the totals
            // below are written. They are used only in CSV mode.
            PFESIRateManagement objPFESIRateManagement = new PFESIRateManagement();
            PF_ESICRate objPFESIRate = objPFESIRateManagement.GePFESIRateDetailsByEffectiveFrom(Convert.ToDateTime(drpSalaryMonth).ToString("yyyy-MM-dd"));
            Account2Percentage = objPFESIRate.AccNo2Percentage;
            Account21Percentage = objPFESIRate.AccNo21Percentage;
            Account22Percentage = objPFESIRate.AccNo22Percentage;
            Account2MinCharges = objPFESIRate.AccNo2MinCharges;
            Account22MinCharges = objPFESIRate.AccNo22MinCharges;
            Account21MinCharges = objPFESIRate.AccNo21MinCharges;

            // The sums run over the challan rows only. Employees skipped by the group filter or
            // for lacking a deduction row add nothing.
            if (IsCSVFile)
            {
                foreach (DataRow csvrow in result.Rows)
                {
                    EPSCalculatedBased += csvrow["EPSWage"] == DBNull.Value ? 0 : Convert.ToDecimal(csvrow["EPSWage"]);
                    TotalPFGross += csvrow["EPFWage"] == DBNull.Value ? 0 : Convert.ToDecimal(csvrow["EPFWage"]);
                    TotalEmprShare += csvrow["EmprPFContri"] == DBNull.Value ? 0 : Convert.ToDecimal(csvrow["EmprPFContri"]);
                    TotalEmprShare += csvrow["EPF_EPS_DiffContri"] == DBNull.Value ? 0 : Convert.ToDecimal(csvrow["EPF_EPS_DiffContri"]);

                    TotalEmpeShare += csvrow["VolPFContri"] == DBNull.Value ? 0 : Convert.ToDecimal(csvrow["VolPFContri"]);
                    EPFwages += csvrow["EPFContriRemitt"] == DBNull.Value ? 0 : Convert.ToDecimal(csvrow["EPFContriRemitt"]);
                    Account10Amount += Convert.ToInt64(csvrow["EPSContriRemitt"]);
                    Account21Amount += Convert.ToInt64(csvrow["AccNo21Amount"]);
                }

                // Account1Amount adds employer share, EPF/EPS difference, voluntary PF and
                // employee EPF contributions.
                Account1Amount += TotalEmprShare + TotalEmpeShare + EPFwages;

                // Each rate is a float percentage divided by 100 and then converted to decimal. At
                // 0.5% on an EPF wage total of 100000, the charge is 500. If that comes out below
                // the minimum charge, the minimum is used instead. Account21Amount is reassigned
                // from the EPS wage total at its own rate, so the per-row AccNo21Amount sum from
                // the loop does not reach the output, and no minimum applies to it.
                Account1GlobalAmount = TotalPFGross * Convert.ToDecimal(Account2Percentage / 100);
                Account22GlobalMinimumAmount = EPSCalculatedBased * Convert.ToDecimal(Account22Percentage / 100);
                Account21Amount = EPSCalculatedBased * Convert.ToDecimal(Account21Percentage / 100);

                if (Account1GlobalAmount < Convert.ToDecimal(Account2MinCharges))
                    Account1GlobalAmount = Convert.ToDecimal(Account2MinCharges);
                if (Account22GlobalMinimumAmount < Convert.ToDecimal(Account22MinCharges))
                    Account22GlobalMinimumAmount = Convert.ToDecimal(Account22MinCharges);

                // Five blank lines separate the member rows from one summary line of label,value
                // pairs. The "Account2Amount" label carries Account1GlobalAmount.
                csvResult.AppendLine("");
                csvResult.AppendLine("");
                csvResult.AppendLine("");
                csvResult.AppendLine("");
                csvResult.AppendLine("");
                csvResult.AppendLine("TotalPFGross," + TotalPFGross.ToString() + ",Account1Amount," + Account1Amount.ToString() + ",Account10Amount," + Account10Amount.ToString() + ",Account2Amount," + Account1GlobalAmount.ToString() + ",Account21Amount," + Account21Amount.ToString() + ",Account22Amount," + Account22GlobalMinimumAmount.ToString());
            }
            #endregion

            return csvResult;
        }
        #endregion
    }
}
