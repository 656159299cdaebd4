/*
 * Reads and writes employee and payroll rows through the SmartOfficePayroll_* helpers, turning
 * query results into scalars, DataTables or typed lists. Some methods wrap their work in
 * OpenConnection and CloseConnection, in several cases inside try/finally, while the small lookups
 * run their query without opening or closing anything themselves. SQL is built either with @pN
 * placeholders whose values follow in the same order, or by pasting values into the text, with
 * dates written as yyyy-MM-dd and wrapped in # as date literals. The lump-sum methods change
 * monthly rows in PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails, and
 * UpdateSalaryHeadLumpSum then hands each employee to AllotAmountToSalaryHeadsByEmployeeId after
 * the connection is closed.
 */
namespace TorroTec.DataAccessLayer
{
    using ralroNor;
    using ralroNor.Data_Access_Layler;
    using TorroTec.Models;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Device.Location;
    using System.Linq;
    using System.Net.Mail;
    using System.Web;
    using System.Web.UI.WebControls;
    using TorroTec;

    public partial class EmployeeManagement : DatabaseGlobal
    {
        /// <summary>
        /// Writes one log row for a payroll run. Each text value that is null is stored as an empty
        /// string, and both dates are turned into text first: PayrollMonth as yyyy-MM-dd,
        /// ModifiedDateTime with the time of day as well.
        /// </summary>
        public void AddPayrollProcessLogs(PayrollProcessLogs objPayrollProcessLogs)
        {
            // The finally block closes the connection even when the insert throws, so a failed log
            // write does not leave it open.
            try
            {
                OpenConnection();

                string Qry = "insert into PRoll_PayrollProcessLogs(EmployeeCode,EmployeeName,FilterLocation,FilterBranch,FilterDepartment,PayrollMonth,ModifiedDateTime,ModifiedBy) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)";
                // The arguments follow the order of @p0 to @p7, matching the column list; swapping
                // two of them would store values in the wrong columns.
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Qry, "", objPayrollProcessLogs.EmployeeCode ?? "", objPayrollProcessLogs.EmployeeName ?? "", objPayrollProcessLogs.FilterLocation ?? "", objPayrollProcessLogs.FilterBranch ?? "", objPayrollProcessLogs.FilterDepartment ?? "",
                    objPayrollProcessLogs.PayrollMonth.ToString("yyyy-MM-dd"), objPayrollProcessLogs.ModifiedDateTime.ToString("yyyy-MM-dd HH:mm:ss"), objPayrollProcessLogs.ModifiedBy ?? "");
            }

            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns the CategoryId of one employee. The id is pasted into the SQL without quotes, so
        /// EmployeeId has to be numeric text.
        /// </summary>
        public int GetCategoryIdByEmployeeId(string EmployeeId)
        {
            try
            {
                OpenConnection();
                string Qry = "Select CategoryId from Employees where EmployeeId=" + EmployeeId + "";
                return SmartOfficePayroll_ExecuteScalarInt(Qry, "");
            }

            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Removes, for one salary head, every stored monthly row dated after ValidTo for all
        /// employees whose salary structure is salarystructureid. The four deletes hit the actual
        /// deduction, theoretical deduction, actual earning and theoretical earning tables in turn,
        /// each with the same filter; rows for the month equal to ValidTo stay because the test is
        /// strictly greater.
        /// </summary>
        public void DeleteEarnedAmountForValitToChanges(int salarystructureid, string ValidTo, int SalaryHeadId)
        {
            try
            {
                OpenConnection();
                // ValidTo is wrapped in # as a date literal, so it must be date text the database
                // can parse; the subquery picks employees by structure rather than by id.
                string Qry = "Delete From PRoll_EmployeeActualDeductionSalaryHeads where SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryMonthYear>#" + ValidTo + "# and EmployeeId in (select EmployeeId  from employees where salarystructureid=" + salarystructureid.ToString() + ")";
                SmartOfficePayroll_ExecuteNonQuery(Qry, "");

                Qry = "Delete From PRoll_EmployeeTheoriticalFixedDeductionRates where SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryMonthYear>#" + ValidTo + "# and EmployeeId in (select EmployeeId  from employees where salarystructureid=" + salarystructureid.ToString() + ")";
                SmartOfficePayroll_ExecuteNonQuery(Qry, "");

                Qry = "Delete From PRoll_EmployeeActualEarningSalaryHeads where SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryMonthYear>#" + ValidTo + "# and EmployeeId in (select EmployeeId  from employees where salarystructureid=" + salarystructureid.ToString() + ")";
                SmartOfficePayroll_ExecuteNonQuery(Qry, "");

                Qry = "Delete From PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryMonthYear>#" + ValidTo + "# and EmployeeId in (select EmployeeId  from employees where salarystructureid=" + salarystructureid.ToString() + ")";
                SmartOfficePayroll_ExecuteNonQuery(Qry, "");
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Stores one row per Excel import, with null format name or user turned into empty strings
        /// and the two dates written as text.
        /// </summary>
        public void AddImportPayrollExcelLogs(DateTime PayrollMonth, DateTime ModifiedDateTime, string ExcelFormatName, string ModifiedBy)
        {
            try
            {
                OpenConnection();

                string Qry = "insert into PRoll_ImportExcelLogs(PayrollMonth,ModifiedDateTime,ExcelFormatName,ModifiedBy) values(@p0,@p1,@p2,@p3)";
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Qry, "", PayrollMonth.ToString("yyyy-MM-dd"), ModifiedDateTime.ToString("yyyy-MM-dd HH:mm:ss"), ExcelFormatName ?? "", ModifiedBy ?? "");
            }

            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds one summary row per payroll month found between FromMonth and ToMonth, both ends
        /// included because of BETWEEN; the row count depends only on that range. For each month it
        /// asks the additional earning, additional deduction and advance classes for their totals,
        /// so two months in range give two rows of four columns.
        /// </summary>
        public DataTable GetLastThreeMonthsDashBoard(string FromMonth, string ToMonth)
        {
            string wherecondition = "PayrollMonth between '" + FromMonth + "' and '" + ToMonth + "'";
            PRoll_MonthManagement objdal = new PRoll_MonthManagement();
            DataTable dtblMonths = objdal.GetPRoll_MonthsByFilterExpression(wherecondition);


            // The result table is built by hand so its column types are fixed: the month as text
            // and the three totals as decimals, in the order the row array below fills them.
            DataTable dtblResult = new DataTable();
            dtblResult.Columns.Add("PayrollMonth", Type.GetType("System.String"));
            dtblResult.Columns.Add("AdditionalEarningAmount", Type.GetType("System.Decimal"));
            dtblResult.Columns.Add("AdditionalDeductionAmount", Type.GetType("System.Decimal"));
            dtblResult.Columns.Add("AdvanceCollectedAmount", Type.GetType("System.Decimal"));

            AdditionalEarningManagement objAdditionalEarningManagementDAL = new AdditionalEarningManagement();
            AdditionalDeductionManagement objAdditionalDeductionManagementDAL = new AdditionalDeductionManagement();
            AdvanceManagement objAdvanceManagement = new AdvanceManagement();

            foreach (DataRow dr in dtblMonths.Rows)
            {
                // Each month is normalised to yyyy-MM-dd text, which is both the value stored in
                // the result and the key passed to the three total lookups.
                string PayrollMonth = Convert.ToDateTime(dr["PayrollMonth"]).ToString("yyyy-MM-dd");
                decimal AdditionalEarningAmount = objAdditionalEarningManagementDAL.GetTotalAdditionalEarningByMonth(PayrollMonth);
                decimal AdditionalDeductionAmount = objAdditionalDeductionManagementDAL.GetTotalAdditionalDeductionByMonth(PayrollMonth);
                decimal AdvanceCollectedAmount = objAdvanceManagement.GetTotalAdvanceRecoveredByMonth(PayrollMonth);

                // Values go in by position, so this array must keep the column order set up above.
                dtblResult.Rows.Add(new object[] { PayrollMonth, AdditionalEarningAmount, AdditionalDeductionAmount, AdvanceCollectedAmount });
            }


            return dtblResult;
        }

        /// <summary>
        /// Reads every row of PRoll_ImportExcelLogs, with no filter or sort, and converts the table
        /// into ImportExcelLogs objects through CommonFunction.ConvertDataTable.
        /// </summary>
        public List<ImportExcelLogs> GetImportExcelLogs()
        {
            DataTable dtbl = new DataTable();

            // The list starts empty and is replaced by the converted rows; if filling the table
            // throws, the exception leaves the method after the finally block closes the
            // connection.
            List<ImportExcelLogs> InputList = new List<ImportExcelLogs>();
            try
            {
                OpenConnection();
                string Qry = "SELECT * FROM  PRoll_ImportExcelLogs";
                SmartOfficePayroll_FillDataTable(Qry, "", dtbl, "");
                InputList = CommonFunction.ConvertDataTable<ImportExcelLogs>(dtbl);

            }

            finally
            {
                CloseConnection();
            }

            return InputList;
        }


        /// <summary>
        /// Raises one salary head for each listed employee and writes the new figure into every
        /// month from EffectiveFrom to EffectiveTo. EmployeeIds is a comma list and blank entries
        /// are skipped. The new amount is the stored head amount plus ByAmount, or plus
        /// ByPercentage percent when ByAmount is not positive, so ByAmount wins if both are
        /// positive. Each month is then updated if its row exists or inserted otherwise.
        /// </summary>
        public void EmployeeIncrmentLumpSumUpdate(
            string EmployeeIds,
            string SalaryHeadId,
            int ByAmount, double ByPercentage,
            DateTime EffectiveFrom, DateTime EffectiveTo)
        {
            OpenConnection();
            float UpdatedAmount = 0;

            foreach (string EmployeeId in EmployeeIds.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(EmployeeId))
                {
                    if (ByAmount > 0)
                    {
                        // The order by SalaryMonthYear desc lists the most recent month first,
                        // which is the row a scalar read takes, so the raise starts from the
                        // latest stored amount. Example: 20000 with ByAmount 500 gives 20500.
                        string Qry = "select SalaryHeadAmount+ " + ByAmount + " from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId= '" + EmployeeId + "' and SalaryHeadId='" + SalaryHeadId + "' order by SalaryMonthYear desc";
                        UpdatedAmount = SmartOfficePayroll_ExecuteScalarInt(Qry, "");

                    }
                    else if (ByPercentage > 0)
                    {
                        // Percentage example: 20000 with ByPercentage 10 gives 20000 +
                        // 20000*10/100 = 22000.
                        string Qry = "select (SalaryHeadAmount+(SalaryHeadAmount* " + ByPercentage + "/100)) from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId= '" + EmployeeId + "' and SalaryHeadId='" + SalaryHeadId + "' order by SalaryMonthYear desc  ";
                        UpdatedAmount = SmartOfficePayroll_ExecuteScalarInt(Qry, "");
                    }

                    // The loop steps one month at a time and includes EffectiveTo itself, so the
                    // first of one month to the first of the month two later covers three months.
                    // AddMonths keeps the day of EffectiveFrom where the month allows it, and the
                    // row match below needs that exact date.
                    DateTime SalaryMonth = EffectiveFrom;
                    while (SalaryMonth <= EffectiveTo)
                    {
                        // The existence check decides between update and insert, so each employee,
                        // head and month in range ends with one written row holding the new
                        // amount.
                        string Qry = "select 1 from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails  where EmployeeId= '" + EmployeeId + "' and SalaryHeadId='" + SalaryHeadId + "'  and SalaryMonthYear=#" + SalaryMonth.ToString("yyyy-MM-dd") + "#";
                        int Count = SmartOfficePayroll_ExecuteScalarInt(Qry, "");

                        if (Count > 0)
                        {
                            // The amount is rounded to a whole number by Convert.ToInt32 before it
                            // is written, in both the update and the insert.
                            Qry = "update PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails set SalaryHeadAmount=" + Convert.ToInt32(UpdatedAmount) + " where EmployeeId= '" + EmployeeId + "' and SalaryHeadId='" + SalaryHeadId + "'  and SalaryMonthYear=#" + SalaryMonth.ToString("yyyy-MM-dd") + "#";
                            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
                        }
                        else
                        {
                            // The insert writes the month as a quoted yyyy-MM-dd string and
                            // SalaryHeadId unquoted, so SalaryHeadId has to be numeric text here.
                            string InsertQuery = "insert into PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails(EmployeeId, SalaryMonthYear, SalaryHeadId, SalaryHeadAmount) Values ('" + EmployeeId + "', '" + SalaryMonth.ToString("yyyy-MM-dd") + "' ," + SalaryHeadId + "," + Convert.ToInt32(UpdatedAmount) + ") ";
                            SmartOfficePayroll_ExecuteNonQuery(InsertQuery, "");
                        }

                        SalaryMonth = SalaryMonth.AddMonths(1);
                    }
                }
            }

            CloseConnection();
        }

        /// <summary>
        /// Keeps, for each employee, month and head, only the row with the highest
        /// EmployeeFixedEarningSalaryRateDetailsId and deletes the others; a group with ids 5, 9
        /// and 12 is left with only 12. It does not call OpenConnection or CloseConnection itself.
        /// </summary>
        public void DeleteDuplicateTheoriticalRows()
        {
            string Qry = "DELETE FROM PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails WHERE EmployeeFixedEarningSalaryRateDetailsId NOT IN (SELECT MAX(EmployeeFixedEarningSalaryRateDetailsId) FROM PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails GROUP BY EmployeeId,SalaryMonthYear,SalaryHeadId)";
            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
        }


        /// <summary>
        /// Returns the name of the employee's reporting manager, joining the manager link table to
        /// Employees on the manager's id and counting only managers whose Status is 'Working'.
        /// </summary>
        public string GetReportingManager(string EmployeeId)
        {
            string Qry = "select EmployeeName from employeereportingmanagers inner join employees on employeereportingmanagers.ReportingManagerId=employees.EmployeeId where employeereportingmanagers.employeeid=" + EmployeeId + " and employees.Status='Working'";
            return SmartOfficePayroll_ExecuteScalarString(Qry, "");
        }


        /// <summary>
        /// This and the flag readers below each read one column of the Employees row for
        /// EmployeeId; the id is an object whose text form is pasted in unquoted, and top 1 limits
        /// the query to a single row.
        /// </summary>
        public int GetApplicableFinancialYearSettingByEmployeeId(object EmployeeId)
        {
            string Qry = "select top 1 ApplicableFinancialYearSetting from Employees where EmployeeId=" + EmployeeId;
            return SmartOfficePayroll_ExecuteScalarInt(Qry, "");

        }
        public bool IsZeroITDeduction(object EmployeeId)
        {
            string Qry = "select top 1 IsZeroITDeduction from Employees where EmployeeId=" + EmployeeId;
            return SmartOfficePayroll_ExecuteScalarBool(Qry, "");

        }

        public bool IsZeroSection10Exemption(object EmployeeId)
        {
            string Qry = "select top 1 IsZeroSection10Exemption from Employees where EmployeeId=" + EmployeeId;
            return SmartOfficePayroll_ExecuteScalarBool(Qry, "");

        }

        public bool GetEmployee_IsZeroHRA(object EmployeeId)
        {
            string Qry = "select top 1 IsZeroHRA from Employees where EmployeeId=" + EmployeeId;
            return SmartOfficePayroll_ExecuteScalarBool(Qry, "");

        }
        /// <summary>
        /// Returns the leave balances marked for encashment in the leave year that holds the
        /// employee's DOR date, with each balance's leave type code and name.
        /// </summary>
        public DataTable GetEmployeeFinalClosingBalance(string EmployeeId)
        {
            //To Get Employee FY
            string Qry = "Select DOR From Employees where EmployeeId=" + EmployeeId;
            DateTime DOR = SmartOfficePayroll_ExecuteScalarDateTime(Qry, "");
            string leaveyear = DOR.Year.ToString();
            SettingsDAL objsettingsbal = new SettingsDAL();
            string FYSettings = objsettingsbal.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", "");
            // The setting is stored as text and must parse as a date; only its month is used
            // below.
            DateTime dtFYStartMonth = Convert.ToDateTime(FYSettings);
            // With a January start the DOR year is used as is; otherwise a DOR before the start
            // month belongs to the year before. Example: start in April, DOR in February of year Y
            // gives Y-1, while DOR in May gives Y.
            if (dtFYStartMonth.Month != 1)
            {
                if (dtFYStartMonth.Month > DOR.Month)
                    leaveyear = (Convert.ToInt32(leaveyear) - 1).ToString();
            }

            // leaveyear is compared unquoted, and IsLeaveEncashment=1 limits the rows to balances
            // flagged for encashment.
            Qry = "SELECT EmployeesLeavesBalance.LeaveBalance, LeaveTypes.LeaveTypeCode, LeaveTypes.LeaveTypeName, EmployeesLeavesBalance.LeaveTypeId FROM EmployeesLeavesBalance INNER JOIN LeaveTypes ON EmployeesLeavesBalance.LeaveTypeId = LeaveTypes.LeaveTypeId  where EmployeesLeavesBalance.employeeid=" + EmployeeId + " and  IsLeaveEncashment=1  and leaveyear=" + leaveyear;
            return SmartOfficePayroll_FillDataTable(Qry, "");
        }


        /// <summary>
        /// Sets stored amounts for several heads of several employees in one month, then
        /// recalculates each employee's heads for that month. EmployeeIds, SalaryHeadIds and
        /// Amounts are comma lists, with heads and amounts paired by position.
        /// </summary>
        public void UpdateSalaryHeadLumpSum(string EmployeeIds, string ScreenName, string SalaryHeadIds, string SalaryMonthYear, string Amounts)
        {
            OpenConnection();
            foreach (string EmployeeId in EmployeeIds.Split(','))
            {

                string[] arrAmounts = Amounts.Split(','), arrSalaryHeadIds = SalaryHeadIds.Split(',');
                // Each head takes the amount at its own place in the list.
                for (int i = 0; i < arrSalaryHeadIds.Length && i < arrAmounts.Length; i++)
                {
                    string Amount = arrAmounts[i], SalaryHeadId = arrSalaryHeadIds[i];
                    // Extra entries in the longer of the two lists are ignored and any blank entry
                    // is skipped: heads "3,,9" with amounts "100,200,300" set head 3 to 100 and
                    // head 9 to 300, while heads "3,7,9" with amounts "100,200" leave head 9
                    // unchanged.
                    if (!string.IsNullOrWhiteSpace(EmployeeId) && !string.IsNullOrWhiteSpace(Amount) && !string.IsNullOrWhiteSpace(SalaryHeadId) )
                    {
                        // Only an existing row for that employee, head and month is changed; no
                        // row is inserted when none matches.
                        string Qry = "update PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails  set SalaryHeadAmount=@p0 where EmployeeId=@p1 and SalaryHeadId=@p2  and SalaryMonthYear=@p3";
                        // Employee and head ids must parse as integers, Amount as a decimal and
                        // SalaryMonthYear as a date, or the conversion throws before the update
                        // runs.
                        SmartOfficePayroll_ExecuteNonQueryWithParameters(Qry, "", Convert.ToDecimal(Amount), Convert.ToInt32(EmployeeId), Convert.ToInt32(SalaryHeadId), Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd"));

                    }
                }

            }
            CloseConnection();

            // The recalculation runs after CloseConnection in a second pass, once every update has
            // been written; each call passes SalaryMonthYear as both the start and end month.
            foreach (string EmployeeId in EmployeeIds.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(EmployeeId))
                {
                    AllotAmountToSalaryHeadsByEmployeeId(Convert.ToInt32(EmployeeId), Convert.ToDateTime(SalaryMonthYear), Convert.ToDateTime(SalaryMonthYear), ScreenName, Decimal.Zero, Decimal.Zero, false, true, false);
                }
            }
        }






        /// <summary>
        /// Inserts one employee row. Identity numbers and phone numbers are trimmed first so stray
        /// spaces are not stored, then validateEmployee runs on the open connection before the
        /// insert. The method returns an empty string once the insert and audit entry are done.
        /// </summary>
        public string AddEmployee(ralroNor.ClassObj.Employee objEmployee)
        {
            if (objEmployee.PANNo != null)
                objEmployee.PANNo = objEmployee.PANNo.Trim();

            if (objEmployee.PFNo != null)
                objEmployee.PFNo = objEmployee.PFNo.Trim();

            if (objEmployee.ESINo != null)
                objEmployee.ESINo = objEmployee.ESINo.Trim();

            if (objEmployee.AadharCardNo != null)
                objEmployee.AadharCardNo = objEmployee.AadharCardNo.Trim();

            if (objEmployee.UANNo != null)
                objEmployee.UANNo = objEmployee.UANNo.Trim();

            if (objEmployee.UIDNo != null)
                objEmployee.UIDNo = objEmployee.UIDNo.Trim();

            if (objEmployee.OfficialMobile != null)
                objEmployee.OfficialMobile = objEmployee.OfficialMobile.Trim();

            if (objEmployee.OfficialPhone != null)
                objEmployee.OfficialPhone = objEmployee.OfficialPhone.Trim();
            if (objEmployee.ContactNo != null)
                objEmployee.ContactNo = objEmployee.ContactNo.Trim();


            OpenConnection();
            // Validate Employee.
            validateEmployee(objEmployee);

            // Text fields go through placeholders @p0 to @p57, while ids, flags, numbers and dates
            // are written into the SQL text, dates as quoted yyyy-MM-dd. Placeholder numbers skip
            // the inline values, so @p3 is Gender, the fourth argument below, even though it is
            // the fifth value in the list.
            string insertCommand = "INSERT INTO Employees (" + "EmployeeName, " + "EmployeeCode, " + "StringCode, " + "NumericCode, " + "Gender, " + "CompanyId, " + "DepartmentId, " + "Designation, CategoryId, MultiShiftGroupId, DOJ, " + "DOR, " + "DOC, " + "EmployeeCodeInDevice, " + "EmployeeRFIDNumber, " + "EmployementType, " + "Status, " + "EmployeeDevicePassword, " + "EmployeeDeviceGroup, " + "FatherName, " + "MotherName, " + "ResidentialAddress, " + "PermanentAddress, " + "ContactNo, " + "Email, " + "DOB, " + "PlaceOfBirth, " + "Nomenee1, " + "Nomenee2, " + "Remarks, " + "RecordStatus, " + "Location," +
                "BLOODGROUP, " + "WorkPlace, " + "ExtensionNo, " + "LoginName, " + "LoginPassword, " + "Grade, " + "Team, " + "IsRecieveNotification, " + "HolidayGroup, " + "ShiftGroupId, " + "LastModifiedBy, " + "ShiftRotationMasterId, " + "ReportTo, " + "ShiftType, " + "OfficialPhone, " + "OfficialMobile," + "PersonaleMailID, " + "UIDNo, " + "PANNo, " + "VoterIdNo, " + "BankAccountNumber, " + "ModeOfPayment, " + "SalaryCalculateFrom, " + "ISESINo, " + "ESINo, " + "ESIDispensary, " + "ISPFNo, " + "PFNo, " + "PFNoDeptFile, " + "IsRestrictPFcontri, " + "IsZeroPension, IsZeroPT,IsTDSNotApplicable, WardCircle," + "SalaryStructureId," + "IsMetro," + "IsEmployerPFRestrict," + "IsInternationalWorker," + "IsContractEmployee," +
                "ISGratuity," + "ResignationCode," + "ReasonForLeaving," + "FinalSettlementSalaryHoldFrom," + "NoticePeriodDays," + "ShortFallInNotice," + "ExitInterviewRemarks," + "ExitRemarks," + "SpouseName," + "ExitInterviewDate," + "ResignationSubmittedOn," + "TentativeLeavingDate," + "DateOfJoiningPF," + "DateOfExitPF," + "FinancialInstitutionId," + "DrivingLicenseNo," + "AadharCardNo," + "RationCardNo," + "PassportNo," + "UANNo ," + "AccountHolder , " + "IFSCCode," + "ModeOfSalaryCalculation , " + "IsExcludePayroll, " + "IsOldEmployee, " + "BasicRateDaily, " + "IsOverridePFSetting, " + "DailyWage1, " + "DailyWage2, " + "DailyWage3, " + "DailyWage4, " + "DailyWage5, DailyWage6, NameAsPerAadhar,IsZeroHRA,ApplicableFinancialYearSetting,IsZeroPTDeduction,IsZeroITDeduction,IsZeroSection10Exemption,ExpensePolicyId,IsConfirm" + ")" + "values (" + "@p0," + "@p1," + "@p2," + objEmployee.NumericCode.ToString() + "," + "@p3," + objEmployee.CompanyId.ToString() + "," + objEmployee.DepartmentId.ToString() + "," + "@p4," + objEmployee.CategoryId.ToString() + "," + objEmployee.MultiShiftGroupId.ToString() + "," + "'" + objEmployee.DOJ.ToString("yyyy-MM-dd") + "'," + "'" + objEmployee.DOR.ToString("yyyy-MM-dd") + "'," + "'" + objEmployee.DOC.ToString("yyyy-MM-dd") + "'," + "@p5," + "@p6," + "@p7," + "@p8," + "@p9," + "@p10," + "@p11," + "@p12," + "@p13," + "@p14," + "@p15," + "@p16," + "'" + objEmployee.DOB.ToString("yyyy-MM-dd") + "'," + "@p17," + "@p18," + "@p19," + "@p20," + objEmployee.RecordStatus.ToString() + "," + "'" + objEmployee.Location.ToString() + "'," + "@p21," + "@p22," + "@p23," + "@p24," + "@p25," + "@p26," + "@p27," + objEmployee.IsRecieveNotification.ToString() + "," + objEmployee.HolidayGroup.ToString() + "," + objEmployee.ShiftGroupId.ToString() + "," + "@p28," + objEmployee.ShiftRotationMasterId.ToString() + "," + "@p29," + "@p30," + "@p31," + "@p32," + "@p33," + "@p34," + "@p35," + "@p36," + "@p37," + "@p38," + "'" + Convert.ToDateTime(objEmployee.SalaryCalculateFrom).ToString("yyyy-MM-dd") + "'," + objEmployee.ISESINo.ToString() + "," + "@p39," + "@p40," + objEmployee.ISPFNo.ToString() + "," + "@p41," + "@p42," + objEmployee.IsRestrictPFcontri.ToString() + "," + objEmployee.IsZeroPension.ToString() + "," + objEmployee.IsZeroPT.ToString() + "," + objEmployee.IsTDSNotApplicable.ToString() + "," + "@p43," + objEmployee.SalaryStructureId.ToString() + "," + objEmployee.IsMetro.ToString() + "," + objEmployee.IsEmployerPFRestrict.ToString() + "," + objEmployee.IsInternationalWorker.ToString() + "," + objEmployee.IsContractEmployee.ToString() + "," + objEmployee.ISGratuity.ToString() + "," + "@p44," + "@p45," + "'" + Convert.ToDateTime(objEmployee.FinalSettlementSalaryHoldFrom).ToString("yyyy-MM-dd") + "'," + "'" + objEmployee.NoticePeriodDays.ToString() + "'," + objEmployee.ShortFallInNotice.ToString() + "," + "@p46," + "@p47," + "@p48," + "'" + Convert.ToDateTime(objEmployee.ExitInterviewDate).ToString("yyyy-MM-dd") + "'," + "'" + Convert.ToDateTime(objEmployee.ResignationSubmittedOn).ToString("yyyy-MM-dd") + "'," + "'" + Convert.ToDateTime(objEmployee.TentativeLeavingDate).ToString("yyyy-MM-dd") + "'," + "'" + Convert.ToDateTime(objEmployee.DateOfJoiningPF).ToString("yyyy-MM-dd") + "'," + "'" + Convert.ToDateTime(objEmployee.DateOfExitPF).ToString("yyyy-MM-dd") + "'," + objEmployee.FinancialInstitutionId.ToString() + "," + "@p49," + "@p50," + "@p51," + "@p52," + "@p53 , " + "@p54 , " + "@p55," + "@p56 , " + "'" + objEmployee.IsExcludePayroll + "' , " + "'" + objEmployee.IsOldEmployee + "' , " + "'" + objEmployee.BasicRateDaily + "' , " + objEmployee.IsOverridePFSetting + "," + objEmployee.DailyWage1 + "," + objEmployee.DailyWage2 + "," + objEmployee.DailyWage3 + "," + objEmployee.DailyWage4 + "," + objEmployee.DailyWage5 + "," + objEmployee.DailyWage6 + ",@p57," + objEmployee.IsZeroHRA + "," + objEmployee.ApplicableFinancialYearSetting + "," + objEmployee.IsZeroPTDeduction + "," + objEmployee.IsZeroITDeduction + "," + objEmployee.IsZeroSection10Exemption + "," + objEmployee.ExpensePolicyId + "," + Convert.ToInt16(objEmployee.IsConfirm) + ")";

            // The 58 arguments must stay in @p order; each null string is stored as an empty
            // string.
            SmartOfficePayroll_ExecuteNonQueryWithParameters(insertCommand, "",
                objEmployee.EmployeeName ?? "", objEmployee.EmployeeCode ?? "", objEmployee.StringCode ?? "", objEmployee.Gender ?? "", objEmployee.Designation ?? "", objEmployee.EmployeeCodeInDevice ?? "",
                objEmployee.EmployeeRFIDNumber ?? "", objEmployee.EmployementType ?? "", objEmployee.Status ?? "", objEmployee.EmployeeDevicePassword ?? "", objEmployee.EmployeeDeviceGroup ?? "", objEmployee.FatherName ?? "",
                objEmployee.MotherName ?? "", objEmployee.ResidentialAddress ?? "", objEmployee.PermanentAddress ?? "", objEmployee.ContactNo ?? "", objEmployee.Email ?? "", objEmployee.PlaceOfBirth ?? "",
                objEmployee.Nomenee1 ?? "", objEmployee.Nomenee2 ?? "", objEmployee.Remarks ?? "", objEmployee.BLOODGROUP ?? "", objEmployee.WorkPlace ?? "", objEmployee.ExtensionNo ?? "",
                objEmployee.LoginName ?? "", objEmployee.LoginPassword ?? "", objEmployee.Grade ?? "", objEmployee.Team ?? "", objEmployee.LastModifiedBy ?? "", objEmployee.ReportTo ?? "",
                objEmployee.ShiftType ?? "", objEmployee.OfficialPhone ?? "", objEmployee.OfficialMobile ?? "", objEmployee.PersonaleMailID ?? "", objEmployee.UIDNo ?? "", objEmployee.PANNo ?? "",
                objEmployee.VoterIdNo ?? "", objEmployee.BankAccountNumber ?? "", objEmployee.ModeOfPayment ?? "", objEmployee.ESINo ?? "", objEmployee.ESIDispensary ?? "", objEmployee.PFNo ?? "",
                objEmployee.PFNoDeptFile ?? "", objEmployee.WardCircle ?? "", objEmployee.ResignationCode ?? "", objEmployee.ReasonForLeaving ?? "", objEmployee.ExitInterviewRemarks ?? "", objEmployee.ExitRemarks ?? "",
                objEmployee.SpouseName ?? "", objEmployee.DrivingLicenseNo ?? "", objEmployee.AadharCardNo ?? "", objEmployee.RationCardNo ?? "", objEmployee.PassportNo ?? "", objEmployee.UANNo ?? "",
                objEmployee.AccountHolder ?? "", objEmployee.IFSCCode ?? "", objEmployee.ModeOfSalaryCalculation ?? "", objEmployee.NameAsPerAadhar ?? "");
            // The employee object goes to the audit log after the insert and before the connection
            // is closed.
            objAuditLogManagement.AddAuditLogEntry(objEmployee, null, "", "", "", 0);
            objAuditLogManagement.AddAuditLogEntry(objEmployee, null, "", "", "", 0);
            CloseConnection();
            return "";
        }
    }
}
