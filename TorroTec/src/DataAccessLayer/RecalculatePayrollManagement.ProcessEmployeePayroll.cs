/*
 * Recalculates and stores one employee's payroll for one salary month, then rebuilds that
 * employee's annual tax position for the financial year. Company settings and the employee record
 * are first read into instance fields. CalculatePayDays and the Calculate helpers of this partial
 * class then read and update those shared fields, so they must run in the order shown. An employee
 * who is outside the month or excluded from payroll has the month's stored results deleted and
 * gets an empty string back. Otherwise theoretical rates are prorated into earnings and
 * deductions, statutory amounts are computed and written, and the written rows feed the
 * taxable-income and tax steps.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using TorroTec.Models;
using System.Web;
using NCalc;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Data.Common;
using MoreLinq;

namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// Recalculates one employee for the month in SalaryMonth and writes the results to the
        /// payroll tables. The return value is a message text when a validation check stops the
        /// run, an empty string when the month's rows are only cleared, and ReturnMessage after a
        /// full run. IsShowPrint is used only to pass on to CalculatePayDays. Most results are left
        /// in instance fields as well as in the database. Because each helper reads fields set by
        /// earlier steps, moving a step changes the figures the later ones see.
        /// </summary>
        private string ProcessEmployeePayroll(string EmployeeId,string SalaryMonth, int IsShowPrint)
        {
            ralroNor.Data_Access_Layler.SettingsDAL objSettingsDAL = new ralroNor.Data_Access_Layler.SettingsDAL();
            // The setting is kept in an instance field rather than a local, so it stays on the
            // object after this method returns.
            IsIncludeWOAInAbsent = objSettingsDAL.IsIncludeWOAInAbsent();
            // Convert.ToDateTime parses with the current culture. The value is then rewritten as
            // yyyy-MM-dd, so every SQL literal built below uses one fixed date format whatever
            // form the caller passed.
            DateTime tmpSalaryMonth = Convert.ToDateTime(SalaryMonth);
            SalaryMonth = tmpSalaryMonth.ToString("yyyy-MM-dd");
            // Parsing to int and printing the number back means only a plain integer is
            // concatenated into the SQL text below. NumberStyles.Integer allows surrounding white
            // space and a leading sign, so " 042" becomes "42". Text that is not an integer throws
            // FormatException before any database work for this employee.
            EmployeeId = int.Parse(EmployeeId, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
            PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
            // The month record supplies PayrollBeginDate, which the exclusion test compares with
            // the relieving date further down.
            PRoll_Month objPRoll_Month = objPRoll_MonthManagement.GetPRoll_MonthDetailsByMonth(SalaryMonth);
            // This update runs before the company settings are selected. A null
            // IsCalculateHRAMonthly is therefore stored as 1 and read back as true, instead of
            // falling into the false default used for a null in the read below.
            string sqlCommand = "update PRoll_MasterCompany set IsCalculateHRAMonthly=1 where IsCalculateHRAMonthly is null";
            SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
            string TaxCalculationMonth = "";
            sqlCommand = "(select top 1 TaxCalculationMonth,IsShowZeroTheoriticalInPayslip,IsCalculateHRAMonthly,PT_AdditionalDeductionId,MaxLossOnPropertyAmount,Max80EEAmount from PRoll_MasterCompany) ";
            // Only the first company row is used. With an empty PRoll_MasterCompany table, Rows[0]
            // throws and no employee work is done.
            DataTable dt = this.SmartOfficePayroll_FillDataTable(sqlCommand);
            DataRow drMasterCompany = dt.Rows[0];
            // Each company setting falls back to an empty string, false or 0 when its column is
            // null. The remaining reads follow the same pattern.
            TaxCalculationMonth = drMasterCompany["TaxCalculationMonth"] == DBNull.Value ? "" : Convert.ToString(drMasterCompany["TaxCalculationMonth"]);
            IsShowZeroTheoriticalInPayslip = drMasterCompany["IsShowZeroTheoriticalInPayslip"] == DBNull.Value ? false : Convert.ToBoolean(drMasterCompany["IsShowZeroTheoriticalInPayslip"]);
            IsCalculateHRAMonthly = drMasterCompany["IsCalculateHRAMonthly"] == DBNull.Value ? false : Convert.ToBoolean(drMasterCompany["IsCalculateHRAMonthly"]);
            PT_AdditionalDeductionId = drMasterCompany["PT_AdditionalDeductionId"] == DBNull.Value ? 0 : Convert.ToInt16(drMasterCompany["PT_AdditionalDeductionId"]);
            MaxLossOnPropertyAmount = drMasterCompany["MaxLossOnPropertyAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drMasterCompany["MaxLossOnPropertyAmount"]);
            Max80EEAmount = drMasterCompany["Max80EEAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drMasterCompany["Max80EEAmount"]);
            string SalaryMonthVarchar = "";
            // Commas on both sides let a plain substring search match whole month numbers only.
            // Example: month 1 gives ",1,", which does not occur inside ",11,12,", while month 11
            // gives ",11," and does.
            SalaryMonthVarchar = "," + Convert.ToString(tmpSalaryMonth.Month) + ",";
            int intSalaryMonthVarcharIndex = 0;
            // Tax is computed only when ",month," appears in TaxCalculationMonth. Example:
            // ",3,6," with salary month 3 finds ",3," at index 0 and sets IsCalculateTax.
            intSalaryMonthVarcharIndex = TaxCalculationMonth.IndexOf(SalaryMonthVarchar);
            // This method only ever sets IsCalculateTax to true. When the month is not listed, the
            // field keeps whatever value the instance already held.
            if (intSalaryMonthVarcharIndex >= 0) IsCalculateTax = true;
            
            // A TaxCalculationMonth of exactly one comma also turns tax calculation on, whatever
            // the month is.
            if (TaxCalculationMonth == ",") IsCalculateTax = true;
            writelog("@IsCalculateTax-" + IsCalculateTax.ToString());
            bool IsExcludePayroll = false;
            bool IsTDSNotApplicable = false;
            // This check comes before any per-employee query, delete or insert. A locked month
            // therefore returns with only the company update above applied.
            if (IsAttendanceLocked) return "Attendance has been locked for this Month.";
            sqlCommand = "select * from employees where EmployeeId=" + EmployeeId;
            // The employee row goes into the instance table objEmployeeDataTable, which later code
            // reads as Rows[0] and guards with a row-count check.
            SmartOfficePayroll_FillDataTable(sqlCommand, objEmployeeDataTable);
            if (objEmployeeDataTable.Rows.Count > 0)
            {
                // Company-level settings come from the employee's CompanyId, one scalar query per
                // setting. StateId, IsMetro and the ESI, PF and PT group ids are held in fields
                // for the statutory calculations. PTGroupId is read again below in the PT slab
                // lookup.
                this.StateId = SmartOfficePayroll_ExecuteScalarInt("select top 1 StateId from Companies where CompanyId=" + objEmployeeDataTable.Rows[0]["CompanyId"]);
                this.IsMetro = SmartOfficePayroll_ExecuteScalarInt("select top 1 IsMetro from Companies where CompanyId=" + objEmployeeDataTable.Rows[0]["CompanyId"]);
                ESIGroupId = SmartOfficePayroll_ExecuteScalarInt("select top 1 ESIGroupId from Companies where CompanyId=" + objEmployeeDataTable.Rows[0]["CompanyId"]);
                PFGroupId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PFGroupId from Companies where CompanyId=" + objEmployeeDataTable.Rows[0]["CompanyId"]);
                PTGroupId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupId from Companies where CompanyId=" + objEmployeeDataTable.Rows[0]["CompanyId"]);
                // Gender is first copied as stored. The null-safe read further down replaces it.
                this.Gender = objEmployeeDataTable.Rows[0]["Gender"].ToString();
            }
            // These two company-wide settings are read whether or not an employee row was found.
            FullPayMultiShiftId = SmartOfficePayroll_ExecuteScalarInt("select top 1 FullPayMultiShiftId from proll_mastercompany");
            IsCalculateESIRoundOff = SmartOfficePayroll_ExecuteScalarBool("select top 1 IsCalculateESIRoundOff from proll_mastercompany");
            // When no employee row exists, none of the fields below are assigned, so they keep
            // whatever the instance held before this call.
            if (objEmployeeDataTable.Rows.Count > 0)
            {
                // Numeric ids become 0 when null. Convert.ToInt16 limits them to the Int16 range,
                // and a larger stored value throws OverflowException.
                SalaryStructureId = objEmployeeDataTable.Rows[0]["SalaryStructureId"] == DBNull.Value ? 0 : Convert.ToInt16(objEmployeeDataTable.Rows[0]["SalaryStructureId"]);
                IsRestrictEmployerPFContri_EmployeeWindow = objEmployeeDataTable.Rows[0]["IsEmployerPFRestrict"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsEmployerPFRestrict"]);
                IsInternationalWorker = objEmployeeDataTable.Rows[0]["IsInternationalWorker"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsInternationalWorker"]);
                IsOverridePFSetting = objEmployeeDataTable.Rows[0]["IsOverridePFSetting"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsOverridePFSetting"]);
                IsRestrictEmployeePFContri_EmployeeWindow = objEmployeeDataTable.Rows[0]["IsRestrictPFcontri"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsRestrictPFcontri"]);
                IsZeroPension = objEmployeeDataTable.Rows[0]["IsZeroPension"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsZeroPension"]);
                IsZeroLWF = objEmployeeDataTable.Rows[0]["IsZeroLWF"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsZeroLWF"]);
                IsEmpMetro = objEmployeeDataTable.Rows[0]["IsMetro"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsMetro"]);
                IsExcludePayroll = objEmployeeDataTable.Rows[0]["IsExcludePayroll"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsExcludePayroll"]);
                IsTDSNotApplicable = objEmployeeDataTable.Rows[0]["IsTDSNotApplicable"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsTDSNotApplicable"]);
                IsZeroSection10Exemption = objEmployeeDataTable.Rows[0]["IsZeroSection10Exemption"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsZeroSection10Exemption"]);
                IsZeroPT = objEmployeeDataTable.Rows[0]["IsZeroPT"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsZeroPT"]);

                this.EmployeeCode = objEmployeeDataTable.Rows[0]["EmployeeCode"] == DBNull.Value ? "" : Convert.ToString(objEmployeeDataTable.Rows[0]["EmployeeCode"]);
                this.EmployeeName = objEmployeeDataTable.Rows[0]["EmployeeName"] == DBNull.Value ? "" : Convert.ToString(objEmployeeDataTable.Rows[0]["EmployeeName"]);
                this.PANNo = objEmployeeDataTable.Rows[0]["PANNo"] == DBNull.Value ? "" : Convert.ToString(objEmployeeDataTable.Rows[0]["PANNo"]);

                // A null gender becomes "Male". Single-letter codes are expanded further down,
                // before the value is used in the PT slab query.
                this.Gender = objEmployeeDataTable.Rows[0]["Gender"] == DBNull.Value ? "Male" : Convert.ToString(objEmployeeDataTable.Rows[0]["Gender"]);

                this.CategoryId = objEmployeeDataTable.Rows[0]["CategoryId"] == DBNull.Value ? 0 : Convert.ToInt16(objEmployeeDataTable.Rows[0]["CategoryId"]);

                // Null dates become 3000-01-01. This keeps every comparison that decides leaving
                // or resignation false: 3000-01-01 is never earlier than the payroll begin date
                // and never on or before the salary month.
                this.ResignationSubmittedOn = objEmployeeDataTable.Rows[0]["ResignationSubmittedOn"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(objEmployeeDataTable.Rows[0]["ResignationSubmittedOn"]);
                this.FinalSettlementSalaryHoldFrom = objEmployeeDataTable.Rows[0]["FinalSettlementSalaryHoldFrom"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(objEmployeeDataTable.Rows[0]["FinalSettlementSalaryHoldFrom"]);
                this.IsFinalSettlementDone = objEmployeeDataTable.Rows[0]["IsFinalSettlementDone"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsFinalSettlementDone"]);
                this.SalaryCalculateFrom = objEmployeeDataTable.Rows[0]["SalaryCalculateFrom"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(objEmployeeDataTable.Rows[0]["SalaryCalculateFrom"]);
                this.DOR = objEmployeeDataTable.Rows[0]["DOR"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(objEmployeeDataTable.Rows[0]["DOR"]);
                this.TentativeLeavingDate = objEmployeeDataTable.Rows[0]["TentativeLeavingDate"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(objEmployeeDataTable.Rows[0]["TentativeLeavingDate"]);
                // The end of the salary period is taken from the relieving date, which is
                // 3000-01-01 when none is stored.
                this.SalaryCalculateTo = DOR;
                // A null joining date becomes 1900-01-01. That value never fails the
                // future-joining check and never moves SalaryCalculateFrom. A null birth date
                // becomes 1987-01-01 so that an age can still be computed.
                this.DOJ = objEmployeeDataTable.Rows[0]["DOJ"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(objEmployeeDataTable.Rows[0]["DOJ"]);
                this.DOB = objEmployeeDataTable.Rows[0]["DOB"] == DBNull.Value ? Convert.ToDateTime("1987-01-01") : Convert.ToDateTime(objEmployeeDataTable.Rows[0]["DOB"]);
                IsPFNo = objEmployeeDataTable.Rows[0]["IsPFNo"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsPFNo"]);
                IsESINo = objEmployeeDataTable.Rows[0]["IsESINo"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsESINo"]);
                ISGratuity = objEmployeeDataTable.Rows[0]["ISGratuity"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["ISGratuity"]);
                IsZeroITDeduction = objEmployeeDataTable.Rows[0]["IsZeroITDeduction"] == DBNull.Value ? false : Convert.ToBoolean(objEmployeeDataTable.Rows[0]["IsZeroITDeduction"]);
                ShiftRotationMasterId = objEmployeeDataTable.Rows[0]["ShiftRotationMasterId"] == DBNull.Value ? 0 : Convert.ToInt16(objEmployeeDataTable.Rows[0]["ShiftRotationMasterId"]);
                this.EmployeeCompanyId = objEmployeeDataTable.Rows[0]["CompanyId"] == DBNull.Value ? 0 : Convert.ToInt16(objEmployeeDataTable.Rows[0]["CompanyId"]);

                // Shift type and calculation mode fall back to "Single Shift in a Day" and
                // "Monthly" when they are null.
                this.ShiftType = objEmployeeDataTable.Rows[0]["ShiftType"] == DBNull.Value ? "Single Shift in a Day" : Convert.ToString(objEmployeeDataTable.Rows[0]["ShiftType"]);
                this.ModeOfSalaryCalculation = objEmployeeDataTable.Rows[0]["ModeOfSalaryCalculation"] == DBNull.Value ? "Monthly" : Convert.ToString(objEmployeeDataTable.Rows[0]["ModeOfSalaryCalculation"]);

                Status = objEmployeeDataTable.Rows[0]["Status"] == DBNull.Value ? "" : Convert.ToString(objEmployeeDataTable.Rows[0]["Status"]);
                // For a resigned employee the tentative leaving date is replaced by the relieving
                // date, so the remaining-month logic below works from the actual relieving month.
                if (Status == "Resigned") TentativeLeavingDate = DOR;
                Grade = objEmployeeDataTable.Rows[0]["Grade"] == DBNull.Value ? "" : Convert.ToString(objEmployeeDataTable.Rows[0]["Grade"]);
                ralroNor.Data_Access_Layler.GradeDAL objGradeDAL = new ralroNor.Data_Access_Layler.GradeDAL();
                // Each of Grade, Team, Designation and EmployementType is first read as stored and
                // then replaced by what the matching DAL lookup returns for that stored value.
                Grade = objGradeDAL.GetGradeCodeById(Grade);
                Team = objEmployeeDataTable.Rows[0]["Team"] == DBNull.Value ? "" : Convert.ToString(objEmployeeDataTable.Rows[0]["Team"]);
                ralroNor.Data_Access_Layler.TeamDAL objTeamDAL = new ralroNor.Data_Access_Layler.TeamDAL();
                Team = objTeamDAL.GetTeamByName(Team);
                Designation = objEmployeeDataTable.Rows[0]["Designation"] == DBNull.Value ? "" : Convert.ToString(objEmployeeDataTable.Rows[0]["Designation"]);
                ralroNor.Data_Access_Layler.DesignationDAL objDesignationDAL = new ralroNor.Data_Access_Layler.DesignationDAL();
                Designation = objDesignationDAL.GetDesignationByName(Designation);
                EmployementType = objEmployeeDataTable.Rows[0]["EmployementType"] == DBNull.Value ? "" : Convert.ToString(objEmployeeDataTable.Rows[0]["EmployementType"]);
                ralroNor.Data_Access_Layler.EmploymentTypeDAL objEmploymentTypeDAL = new ralroNor.Data_Access_Layler.EmploymentTypeDAL();
                EmployementType = objEmploymentTypeDAL.GetEmploymentTypeByName(EmployementType);
            }

            // The employee-level PF restriction decides IsRestrictEmployeeShare only when the
            // employee overrides PF settings. Otherwise the field keeps its earlier value, which
            // comes from other code.
            if (IsOverridePFSetting)
            {
                if (IsRestrictEmployeePFContri_EmployeeWindow)
                    IsRestrictEmployeeShare = true;
                else
                    IsRestrictEmployeeShare = false;
            }
            // Category settings are looked up by CategoryId. A null category was mapped to 0, so
            // the lookup then uses CategoryId 0.
            sqlCommand = "(select top 1 IsRoundFigureAmount_Earned from Categories where CategoryId=" + CategoryId.ToString() + ") ";
            IsRoundFigureAmount_Earned = (this.SmartOfficePayroll_ExecuteScalarBool(sqlCommand));
            sqlCommand = "(select top 1 MonthlyGraceTime from Categories where CategoryId=" + CategoryId.ToString() + ") ";
            MonthlyGraceTime = (this.SmartOfficePayroll_ExecuteScalarInt(sqlCommand));
            // Only the single letters f and m, in either case, are expanded. Any longer text such
            // as "Female" is left as it is and is used in the PT slab query exactly as written.
            if (Gender.ToLower().Equals("f")) Gender = "Female";
            if (Gender.ToLower().Equals("m")) Gender = "Male";
            // Pay days must be worked out before anything that prorates amounts. PayrollMonthFrom
            // is tested right after this call. PayDays, SalaryCalendayDays, SalaryMonthEndDay and
            // ToDate are read later in this method but are not assigned here.
            CalculatePayDays(EmployeeId, SalaryMonth, IsShowPrint);
            // A PayrollMonthFrom of 1900-01-01 after CalculatePayDays is treated as a month with
            // no calendar-day setup, and the run stops with a message.
            if (this.PayrollMonthFrom == Convert.ToDateTime("1900-01-01"))
                return "SalaryCalendayDays is not defined for this month.";
            // Birth years of 1901 or earlier are replaced with the same 1987-01-01 default used
            // for a null birth date, so the age is not computed from such an early year.
            if (this.DOB.Year <= 1901) this.DOB = Convert.ToDateTime("1987-01-01");
            // Joining is rejected only when it falls after the salary month plus one month.
            // Example: for a salary month on the 1st of month M, a joining date on the 1st of M+1
            // passes and one on the 2nd of M+1 stops the run.
            if (DOJ > tmpSalaryMonth.AddMonths(1)) return "Employee DOJ is in further date for Employee - " + this.EmployeeCode;
            // The financial year begin and end are computed into two pairs of fields. The
            // FinalcialYear pair is recomputed after the earned-income step further down. The
            // Check pair is not recomputed and bounds the year-to-date SQL sums.
            FinancialYear = CommonFunction.GetFinancialYearByPayrollMonth(tmpSalaryMonth);
            FinalcialYearBeginMonth = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
            FinalcialYearEndMonth = CommonFunction.GetFinancialYearEndDateByYear(FinancialYear);
            FinancialYearBeginMonthCheck = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
            FinancialYearEndMonthCheck = CommonFunction.GetFinancialYearEndDateByYear(FinancialYear);
            // Three cases skip calculation: the employee was relieved before the payroll month
            // begins, salary is to start after this month, or the employee is excluded from
            // payroll. In each case the month's stored results are deleted so that no stale
            // payslip stays behind.
            if (DOR < objPRoll_Month.PayrollBeginDate || SalaryCalculateFrom > tmpSalaryMonth|| IsExcludePayroll)
            { 
                
                // Most deletes cover SalaryMonth through SalaryMonthEndDay. The dates are enclosed
                // in # marks, as in most queries in this method.
                sqlCommand = "delete from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear between  #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = "delete from PRoll_EmployeeNetEarnings where EmployeeId=" + EmployeeId + " and PayrollMonth between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = "delete from Proll_EmployeeNegativeSalary where EmployeeId=" + EmployeeId + " and PayrollMonth between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + EmployeeId + " and  SalaryMonthYear between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from PRoll_EmployeeActualDeductionSalaryHeads where EmployeeId=" + EmployeeId + " and  SalaryMonthYear between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from proll_EmployeeOpenComponentSalaryHeads where EmployeeId=" + EmployeeId + " and  PayrollMonth between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from proll_EmployeeOpenComponentSalaryHeads where EmployeeId=" + EmployeeId + " and  PayrollMonth between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from PRoll_EmployeeEarnedFBPMonthWise where EmployeeId=" + EmployeeId + " and  SalaryMonthYear between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from PRoll_FBPMonthlyPaidProofDetails where EmployeeId=" + EmployeeId + " and  PaidInMonth between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and  SalaryMonthYear between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                // Taxable FBP and tax computation rows are keyed on the exact month date, so they
                // are deleted by equality rather than by range.
                sqlCommand = "delete from Proll_TaxableFBP where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                // Unlike the other deletes, theoretical rates are removed from the salary month
                // through the end of the financial year, so later months of the year lose them as
                // well.
                sqlCommand = "delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryMonthYear between  #" + SalaryMonth + "# and #" + FinalcialYearEndMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = "delete from PRoll_EmployeeTaxComputation where EmployeeId=" + EmployeeId + " and PayrollMonth=#"+tmpSalaryMonth.ToString("yyyy-MM-dd")+"#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                // The cleared case returns an empty string rather than ReturnMessage.
                return "";
            }
            else
            {
                int Month = 0;
                Month = CommonFunction.DateDiff_int(DateInterval.Month, tmpSalaryMonth, Convert.ToDateTime((FinancialYear + 1).ToString() + "-03-01"));
                DateTime TentativeLeavingDate1 = Convert.ToDateTime("3000-01-01");
                DateTime DOR1 = Convert.ToDateTime("3000-01-01");
                DateTime DOR2 = Convert.ToDateTime("3000-01-01");
                try
                {
                    // Moving the leaving date to the first of its month gives the month-difference
                    // calls below a whole-month boundary. If parsing throws, the variable keeps
                    // its initial 3000-01-01 value.
                    TentativeLeavingDate1 = Convert.ToDateTime(TentativeLeavingDate.ToString("yyyy-MM") + "-01");
                }
                catch (Exception ex1)
                {

                }
                
                try
                {
                    DOR1 = Convert.ToDateTime( DOR.ToString("yyyy-MM") + "-" + System.DateTime.DaysInMonth(tmpSalaryMonth.Year, tmpSalaryMonth.Month).ToString());
                }
                catch (Exception ex2)
                {

                }
                try
                {
                    // DOR2 is the first of the relieving month and is used only by the resigned
                    // branch below. A parse failure leaves it at 3000-01-01.
                    DOR2 = Convert.ToDateTime(DOR.ToString("yyyy-MM") + "-01");
                }
                catch (Exception ex4)
                {

                }
                // The first matching branch sets RemainingMonth. Example with no leaving data, so
                // every date read as 3000-01-01: resignation is not on or before the month, the
                // leaving month is not this month, 3000 is outside the financial year, and the
                // relieving year is not the salary year. The last branch then counts from the
                // salary month to March 1 of FinancialYear+1.
                if (ResignationSubmittedOn <= tmpSalaryMonth && FinalSettlementSalaryHoldFrom <= tmpSalaryMonth)
                    RemainingMonth = CommonFunction.DateDiff_int(DateInterval.Month, tmpSalaryMonth, TentativeLeavingDate1);
                else if (TentativeLeavingDate.Month == tmpSalaryMonth.Month && TentativeLeavingDate.Year == tmpSalaryMonth.Year)
                    RemainingMonth = CommonFunction.DateDiff_int(DateInterval.Month, tmpSalaryMonth, TentativeLeavingDate1);
                else if (TentativeLeavingDate >= Convert.ToDateTime(FinalcialYearBeginMonth) && TentativeLeavingDate <= Convert.ToDateTime(FinalcialYearEndMonth))
                    RemainingMonth = CommonFunction.DateDiff_int(DateInterval.Month, tmpSalaryMonth, TentativeLeavingDate1);
                else if (DOR.Year == tmpSalaryMonth.Year && DOR.Month == tmpSalaryMonth.Month && this.Status == "Resigned")
                    RemainingMonth = CommonFunction.DateDiff_int(DateInterval.Month, tmpSalaryMonth, DOR2);

                else
                    RemainingMonth = CommonFunction.DateDiff_int(DateInterval.Month, tmpSalaryMonth, Convert.ToDateTime((FinancialYear + 1).ToString() + "-03-01"));
                // A leaving date earlier than the salary month can give a negative count. It is
                // clamped to 0 so that the future projections below, which multiply by
                // RemainingMonth, add nothing rather than subtract.
                if (RemainingMonth < 0) RemainingMonth = 0;
                // Age is measured from birth to ToDate in years, once as a fractional value and
                // once as a whole number, for the helpers that read them.
                dbl_EmployeeAge = CommonFunction.DateDiff(DateInterval.Year, DOB.Date, Convert.ToDateTime(ToDate));
                EmployeeAge = CommonFunction.DateDiff_int(DateInterval.Year, DOB.Date, Convert.ToDateTime(ToDate));
                // Joining inside the month moves the start of the salary period to the joining
                // date.
                if (DOJ > tmpSalaryMonth) SalaryCalculateFrom = DOJ;
                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                // Structure heads come from the employee's salary structure for the range between
                // the salary month and the financial year bounds.
                DataTable tmpPRoll_SalaryStructureHeads = objEmployeeManagement.GetSalaryStructureHeadsBetweenMonthDataTable(SalaryStructureId, SalaryMonth, FinalcialYearBeginMonth, FinalcialYearEndMonth, true);
                // Clearing IsFBP in this in-memory table makes every later step that reads the
                // structure treat no head as FBP for this employee. The database rows are not
                // changed.
                if (IsZeroSection10Exemption)
                {
                    foreach (DataRow dr12line in tmpPRoll_SalaryStructureHeads.Rows)
                    {
                        dr12line["IsFBP"] = false;
                    }
                }
                DataRow[] tmpSalaryStructureHeadsRow1 = null;
                // Heads included in CTC only are dropped. The result is copied only when something
                // matched, because CopyToDataTable throws on an empty set. If every head is
                // CTC-only, the unfiltered table stays in use.
                tmpSalaryStructureHeadsRow1 = tmpPRoll_SalaryStructureHeads.Select("IsIncludeInCTCOnly=0 or IsIncludeInCTCOnly is null");
                if (tmpSalaryStructureHeadsRow1.Length > 0)
                    tmpPRoll_SalaryStructureHeads = tmpSalaryStructureHeadsRow1.CopyToDataTable();
                // LTAId is taken from the first head whose TDSExemptionReferenceId is 15. It is
                // used later when an LTA adjustment balance is inserted. With no such head, LTAId
                // keeps its earlier value.
                DataRow drLTA = tmpPRoll_SalaryStructureHeads.Select("TDSExemptionReferenceId=15").FirstOrDefault();
                if (drLTA != null)
                    LTAId = Convert.ToInt16(drLTA["SalaryHeadId"]);
                // Each applicability flag is set to true when the structure contains that fixed
                // head id. None of them is reset to false here, so a flag that was already true on
                // the instance stays true.
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=15").FirstOrDefault() != null)
                    IsArrearApplicable = true;
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=11").FirstOrDefault() != null)
                    IsGratuityApplicable = true;
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=12").FirstOrDefault() != null)
                    IsLOPReversal1Applicable = true;
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=13").FirstOrDefault() != null)
                    IsLOPReversal2Applicable = true;
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=14").FirstOrDefault() != null)
                    IsLeaveEncashmentApplicable = true;
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=2").FirstOrDefault() != null)
                    IsOTApplicable = true;
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=20").FirstOrDefault() != null)
                    IsLateApplicable = true;
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=21").FirstOrDefault() != null)
                    IsEarlyApplicable = true;
                if (tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=22").FirstOrDefault() != null)
                    IsFullPresentBonusApplicable = true;
                // The bonus head is found by its name and is then excluded from the theoretical
                // earnings select below.
                sqlCommand = "Select top 1 SalaryHeadId from proll_Salaryheads where SalaryHeadName='Full Present Bonus'";
                FullPresentBonusSalaryHeadId = SmartOfficePayroll_ExecuteScalarInt(sqlCommand);
                // The month's earnings, open components and FBP rows are deleted before anything
                // is recalculated. If the theoretical validation below stops the run, these rows
                // are already gone. Deduction rows are deleted later, just before they are
                // inserted again.
                sqlCommand = " delete from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + EmployeeId + " and  SalaryMonthYear between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from proll_EmployeeOpenComponentSalaryHeads where EmployeeId=" + EmployeeId + " and  PayrollMonth between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = "delete from Proll_TaxableFBP where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from PRoll_EmployeeEarnedFBPMonthWise where EmployeeId=" + EmployeeId + " and  SalaryMonthYear between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from PRoll_FBPMonthlyPaidProofDetails where EmployeeId=" + EmployeeId + " and  PaidInMonth between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                // Both filters exclude the bonus head. With zero theoreticals shown, every amount
                // of 0 or more is kept. Otherwise only the amounts 0 and -1 are dropped. Example:
                // a row of 0 is kept in the first mode and dropped in the second, and a row of -5
                // is dropped in the first mode and kept in the second.
                if (IsShowZeroTheoriticalInPayslip)
                    sqlCommand = "SELECT     *  FROM         PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails    where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#  and SalaryHeadAmount>=0 and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId Not in (" + FullPresentBonusSalaryHeadId.ToString() + ")";
                else
                    sqlCommand = "SELECT     *  FROM         PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails    where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#  and SalaryHeadAmount not in (0,-1) and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId Not in (" + FullPresentBonusSalaryHeadId.ToString() + ")";

                DataTable tmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable = new DataTable();
                // The rows are loaded into the instance table, not into the local temp table
                // declared just above, which is replaced further down.
                SmartOfficePayroll_FillDataTable(sqlCommand, objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable);
                DataTable tmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable2 = new DataTable();

                // This copies a reference, not the rows. When the instance field is given a new
                // joined table below, this variable still points to the raw theoretical rows,
                // which the statutory projection join uses.
                tmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable2 = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable;
                // Raw theoretical rates are joined to the structure heads. Heads marked
                // IsCalOnPayrollProcess are left out because they are computed later during the
                // payroll process. Each row takes its tax attributes from the head.
                var results1 = from table2 in objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.AsEnumerable()
                               join
                                   table1 in tmpPRoll_SalaryStructureHeads.AsEnumerable() on table2["SalaryHeadId"] equals table1["SalaryHeadId"]
                               where Convert.ToInt16(table1["IsCalOnPayrollProcess"]) == 0
                               select new
                               {
                                   RowNo = 0,
                                   EmployeeId = Convert.ToInt32(table2["EmployeeId"]),
                                   SalaryMonthYear = Convert.ToDateTime(table2["SalaryMonthYear"]),
                                   SalaryHeadId = Convert.ToInt32(table2["SalaryHeadId"]),
                                   SalaryHeadAmount = Convert.ToDecimal(table2["SalaryHeadAmount"]),
                                   CalcBasis = Convert.ToString(table1["CalcBasis"]),
                                   ValidFrom = Convert.ToDateTime(table1["ValidFrom"]),
                                   ValidTo = Convert.ToDateTime(table1["ValidTo"]),
                                   TDSExemptionReferenceId = Convert.ToInt16(table1["TDSExemptionReferenceId"]),
                                   IsConsiderFutureTaxProjection = Convert.ToBoolean(table1["IsConsiderFutureTaxProjection"]),
                                   NonTaxableUpperLimit = Convert.ToDecimal(table1["NonTaxableUpperLimit"]),
                                   IsFullyExempted = Convert.ToBoolean(table1["IsFullyExempted"]),
                                   NonTaxableUpperLimitYearly = Convert.ToBoolean(table1["NonTaxableUpperLimitYearly"]),
                                   IsFBP = Convert.ToBoolean(table1["IsFBP"]),
                               };
                if (results1 != null)
                    objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable = results1.ToDataTable();
                if (IsZeroSection10Exemption)
                {
                    foreach (DataRow dr12line in objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Rows)
                    {
                        dr12line["IsFBP"] = false;
                    }
                }
                // The local now refers to the joined, filtered theoretical table that the future
                // tax projection reads further down.
                tmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable;
                // This join starts from the raw theoretical rows and does not filter on
                // IsCalOnPayrollProcess. It adds the PF, ESIC, PT and LWF dependency flags and
                // percentages, with null mapped to false or 0, into a separate instance table.
                var results11 = from table1 in tmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable2.AsEnumerable()
                                join
                                    table2 in tmpPRoll_SalaryStructureHeads.AsEnumerable() on table1["SalaryHeadId"] equals table2["SalaryHeadId"]
                                select new
                                {
                                    RowNo = 0,
                                    EmployeeId = Convert.ToInt32(table1["EmployeeId"]),
                                    SalaryMonthYear = Convert.ToDateTime(table1["SalaryMonthYear"]),
                                    SalaryHeadId = Convert.ToInt32(table1["SalaryHeadId"]),
                                    SalaryHeadAmount = Convert.ToDecimal(table1["SalaryHeadAmount"]),
                                    CalcBasis = Convert.ToString(table2["CalcBasis"]),
                                    ValidFrom = Convert.ToDateTime(table2["ValidFrom"]),
                                    ValidTo = Convert.ToDateTime(table2["ValidTo"]),
                                    TDSExemptionReferenceId = Convert.ToInt16(table2["TDSExemptionReferenceId"]),
                                    IsConsiderFutureTaxProjection = Convert.ToBoolean(table2["IsConsiderFutureTaxProjection"]),
                                    NonTaxableUpperLimit = Convert.ToDecimal(table2["NonTaxableUpperLimit"]),
                                    IsFullyExempted = Convert.ToBoolean(table2["IsFullyExempted"]),
                                    NonTaxableUpperLimitYearly = Convert.ToBoolean(table2["NonTaxableUpperLimitYearly"]),
                                    IsPFDependOn = (table2["IsPFDependOn"]) == DBNull.Value ? false : Convert.ToBoolean(table2["IsPFDependOn"]),
                                    IsESICDependOn = (table2["IsESICDependOn"]) == DBNull.Value ? false : Convert.ToBoolean(table2["IsESICDependOn"]),
                                    IsPTDependOn = (table2["IsPTDependOn"]) == DBNull.Value ? false : Convert.ToBoolean(table2["IsPTDependOn"]),
                                    IsLWFDependOn = (table2["IsLWFDependOn"]) == DBNull.Value ? false : Convert.ToBoolean(table2["IsLWFDependOn"]),
                                    PFPercentage = (table2["PFPercentage"]) == DBNull.Value ? 0 : Convert.ToDecimal(table2["PFPercentage"]),
                                    ESICPercentage = (table2["ESICPercentage"]) == DBNull.Value ? 0 : Convert.ToDecimal(table2["ESICPercentage"]),
                                    IsFBP = Convert.ToBoolean(table2["IsFBP"]),
                                };
                if (results11 != null)
                    objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable = results11.ToDataTable();


                // Earnings for the month are derived per head. A PayDays basis prorates the
                // amount, and any other basis takes it in full. Example: 30000 with 30 calendar
                // days and 25 pay days gives 30000 / 30 * 25 = 25000. The query runs when
                // ToDataTable enumerates it, so a SalaryCalendayDays of zero would throw
                // DivideByZeroException there.
                var results2 = from table1 in objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.AsEnumerable()
                               join
                                   table2 in tmpPRoll_SalaryStructureHeads.AsEnumerable() on table1["SalaryHeadId"] equals table2["SalaryHeadId"]
                               select new
                               {
                                   EmployeeId = Convert.ToInt32(table1["EmployeeId"]),
                                   SalaryMonthYear = Convert.ToDateTime(table1["SalaryMonthYear"]),
                                   SalaryHeadId = table1["SalaryHeadId"],
                                   ActualEarningAmount = (table2["CalcBasis"].ToString() == "PayDays" ? (Convert.ToDecimal(table1["SalaryHeadAmount"]) / SalaryCalendayDays) * PayDays : table1["SalaryHeadAmount"]),
                                   IsPayInSalaryPayslip = (table2["IsPayInSalaryPayslip"] == DBNull.Value || Convert.ToBoolean(table2["IsPayInSalaryPayslip"])),
                                   IsShowInNetEarningOnly = (table2["IsShowInNetEarningOnly"] != DBNull.Value && Convert.ToBoolean(table2["IsShowInNetEarningOnly"])),
                                   IsFBP = (table2["IsFBP"] != DBNull.Value && Convert.ToBoolean(table2["IsFBP"]))
                               };
                tmpPRoll_EmployeeActualEarningSalaryHeadsWithAllComponent = results2.ToDataTable();


                // The ternary above yields object values. Each amount is rewritten either through
                // CommonFunction.ConvertToLong, when the category asks for round figures, or as a
                // plain decimal.
                if (IsRoundFigureAmount_Earned)
                {
                    foreach (DataRow dr4line in this.tmpPRoll_EmployeeActualEarningSalaryHeadsWithAllComponent.Rows)
                        dr4line["ActualEarningAmount"] = CommonFunction.ConvertToLong(dr4line["ActualEarningAmount"]);
                }
                else
                {
                    foreach (DataRow dr4line in this.tmpPRoll_EmployeeActualEarningSalaryHeadsWithAllComponent.Rows)
                        dr4line["ActualEarningAmount"] = Convert.ToDecimal(dr4line["ActualEarningAmount"]);
                }

                // The FBP table refers to the same structure-head table, not a copy.
                objtmpPRoll_SalaryStructureHeadsForFBP = tmpPRoll_SalaryStructureHeads;
                 
                DataRow drBasic = tmpPRoll_SalaryStructureHeads.Select("IsCalculateBasicDaily=1").FirstOrDefault();
                // When any head requires a validated theoretical setup, the run stops if no
                // theoretical earnings survived the filters and no head computes basic daily.
                if (tmpPRoll_SalaryStructureHeads.Select("IsValidateTheoriticalPayrollProcess=1").Length > 0)
                { 
                    if (objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Rows.Count == 0 && drBasic == null)
                    { 
                        return "Theoritical Salary is not defined";
                    }
                }
               
                writelog("TotalannualIncomeas-" + TotalannualIncomeas.ToString());

                // Only deduction rates of zero or more for the exact salary month are loaded.
                sqlCommand = "Select * from PRoll_EmployeeTheoriticalFixedDeductionRates where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and SalaryHeadAmount>=0";
                SmartOfficePayroll_FillDataTable(sqlCommand, objcte_PRoll_EmployeeTheoriticalFixedDeductionRates);

                

                // Deductions are prorated by the same PayDays rule as earnings. Example: 1200 with
                // 30 calendar days and 15 pay days gives 600.
                var results3 = from table2 in objcte_PRoll_EmployeeTheoriticalFixedDeductionRates.AsEnumerable()
                               join
                                table1 in tmpPRoll_SalaryStructureHeads.AsEnumerable() on table2["SalaryHeadId"] equals table1["SalaryHeadId"]
                               where Convert.ToInt16(table1["IsCalOnPayrollProcess"]) == 0
                               select new
                               {
                                   EmployeeId = Convert.ToInt32(table2["EmployeeId"]),
                                   SalaryMonthYear = Convert.ToDateTime(table2["SalaryMonthYear"]),
                                   SalaryHeadId = table2["SalaryHeadId"],
                                   IsShowInTotalDeduction = table1["IsShowInTotalDeduction"],
                                   ActualDeductionAmount = table1["CalcBasis"].ToString() == "PayDays" ? (Convert.ToDecimal(table2["SalaryHeadAmount"]) / SalaryCalendayDays) * PayDays : table2["SalaryHeadAmount"],
                               };

                objtmpPRoll_EmployeeActualDeductionSalaryHeads = results3.ToDataTable();
                // Convert.ToInt64 on a decimal rounds to the nearest whole number, with halves
                // going to the even number. Example: 600.5 becomes 600 and 601.5 becomes 602.
                foreach (DataRow dr5line in this.objtmpPRoll_EmployeeActualDeductionSalaryHeads.Rows)
                    dr5line["ActualDeductionAmount"] = Convert.ToInt64(dr5line["ActualDeductionAmount"]);
                // The FBP, additional earning, incentive and loan helpers run before the gross
                // total. That total is summed from
                // objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP, which this method does
                // not fill before this point.
                CheckAndCalculateFBP(EmployeeId, SalaryMonth);
                CalculateAdditionalEarning(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                CalculateIncentiveAndLoanRecovery(SalaryMonth, EmployeeId);
                // Gross is summed with the same rounding choice used for the earnings, then the
                // month's additional earnings are added. It is taken before any payroll-process
                // component, PF, ESI or PT is computed.
                decimal GrossSalary = 0;
                if (IsRoundFigureAmount_Earned)
                {
                    foreach (DataRow dr9line in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows)
                        GrossSalary += CommonFunction.ConvertToLong(dr9line["ActualEarningAmount"]);
                }
                else
                {
                    foreach (DataRow dr9line in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows)
                        GrossSalary += Convert.ToDecimal(dr9line["ActualEarningAmount"]);
                }
                CutrentMonthAdditionalEarning = SmartOfficePayroll_ExecuteScalarDecimal("select sum(Amount) from PRoll_ActualEmployeeAdditionalEarning where SalaryMonthYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId);
                GrossSalary += CutrentMonthAdditionalEarning;
                // These three structure checks decide where CalculatePayrollProcessComponents runs
                // relative to PF, ESI, arrears and PT.
                bool IsEmployerPFESIExistsInCalculateWhilePayrollProcess = objEmployeeManagement.IsEmployerPFESIExistsInCalculateWhilePayrollProcess(SalaryStructureId.ToString());
                bool IsArrearExistsInCalculateWhilePayrollProcess = objEmployeeManagement.IsArrearExistsInCalculateWhilePayrollProcess(SalaryStructureId.ToString());
                bool IsPTGrossInCalculateWhilePayrollProcess = objEmployeeManagement.IsPTGrossInCalculateWhilePayrollProcess(SalaryStructureId.ToString());
                // With neither employer PF/ESI nor arrear expressions among the process
                // components, those components run before PF and ESI, so that PF and ESI can use
                // them. Expressions that reference {PTGross} always wait until after CalculatePT.
                if (!IsEmployerPFESIExistsInCalculateWhilePayrollProcess && !IsArrearExistsInCalculateWhilePayrollProcess)
                {
                    CalculatePayrollProcessComponents(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads, " Expression not like '%{PTGross}%'");
                }
                CalculatePFAndVolPF(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                CalculateESI(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);


                // If no helper has given the earnings table a schema, the seven columns of the
                // earnings projection are added. CalculateEmployeeArrear and the Rows.Add calls
                // below then find a layout they can use.
                if (this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Count == 0)
                {
                    this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("EmployeeId", typeof(Int32));
                    this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryMonthYear", typeof(DateTime));
                    this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryHeadId", typeof(Int32));
                    this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("ActualEarningAmount", typeof(decimal));
                    this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsPayInSalaryPayslip", typeof(Boolean));
                    this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsShowInNetEarningOnly", typeof(Boolean));
                    this.objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsFBP", typeof(Boolean));
                }
                CalculateEmployeeArrear(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                // When employer PF/ESI or arrear expressions exist, the components are computed
                // after PF, ESI and arrears instead, so that they can use those results.
                if (IsEmployerPFESIExistsInCalculateWhilePayrollProcess || IsArrearExistsInCalculateWhilePayrollProcess)
                {
                    try
                    {
                        CalculatePayrollProcessComponents(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads, " Expression not like '%{PTGross}%'");
                    }
                    catch (Exception ex)
                    {
                        // The new exception carries the original message with the employee code
                        // appended, and passes on the original's InnerException.
                        throw new Exception(ex.Message + " for Employee Code -" + EmployeeCode, ex.InnerException);
                    }
                }
                // PT must be computed before the {PTGross} expressions, which are computed only
                // when the structure has them.
                CalculatePT(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                if (IsPTGrossInCalculateWhilePayrollProcess)
                {
                    try
                    {
                        CalculatePayrollProcessComponents(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads, " Expression like '%{PTGross}%'");
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message + " for Employee Code -" + EmployeeCode, ex.InnerException);
                    }
                }
                
                CalculateAdditionalDeduction(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                // Labour welfare is computed only when the gross from the earlier sum is above 10.
                // That gross does not include the components computed after it.
                if (GrossSalary > 10) calculateLabourWelFareDetails(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);

                // Stored override amounts are read before the deduction row is deleted and
                // inserted again below, otherwise they would be lost. They are kept in the
                // Override fields rather than written into the new row.
                sqlCommand = "select IsOverrideTDS from PRoll_ActualEmployeePF_ESI_PT_Deductions where   EmployeeId=" + EmployeeId + " and  SalaryMonthYear=#" + SalaryMonth + "#";
                IsOverrideTDS = SmartOfficePayroll_ExecuteScalarBool(sqlCommand);
                writelog("IsOverrideTDS - " + IsOverrideTDS.ToString());
                OverrideCurentMonthRawTax = 0;
                OverrideCurentMonthEducationCess = 0;
                OverrideCurrentMonthSurcharge = 0;
                OverrideTotalTaxDeducted = 0;
                if (IsOverrideTDS)
                {
                    sqlCommand = "select CurentMonthRawTax,CurentMonthEducationCess,CurrentMonthSurcharge,TotalTaxDeducted from PRoll_ActualEmployeePF_ESI_PT_Deductions where   EmployeeId=" + EmployeeId + " and  SalaryMonthYear=#" + SalaryMonth + "#";
                    DataTable tmpDT1 = new DataTable();
                    tmpDT1 = this.SmartOfficePayroll_FillDataTable(sqlCommand);
                    if (tmpDT1.Rows.Count > 0)
                    {
                        // The override surcharge is always reset to 0 here, while raw tax,
                        // education cess and total deducted come from the stored row.
                        OverrideCurentMonthRawTax = tmpDT1.Rows[0]["CurentMonthRawTax"] == DBNull.Value ? 0 : Convert.ToDecimal(tmpDT1.Rows[0]["CurentMonthRawTax"]);
                        OverrideCurentMonthEducationCess = Convert.ToDecimal(tmpDT1.Rows[0]["CurentMonthEducationCess"]);
                        OverrideCurrentMonthSurcharge = 0;
                        OverrideTotalTaxDeducted = tmpDT1.Rows[0]["TotalTaxDeducted"] == DBNull.Value ? 0 : Convert.ToDecimal(tmpDT1.Rows[0]["TotalTaxDeducted"]);
                    }
                }
                // The month's statutory row is deleted and inserted again with the current
                // figures. Most amounts pass through Convert.ToInt64, which rounds halves to even,
                // and then through ROUND in the SQL with @RoundLength. The employer pension,
                // employer PF, employer ESI and LWF amounts are written as they are.
                // LastPayrollProcessDate records the current time.
                sqlCommand = "delete from PRoll_ActualEmployeePF_ESI_PT_Deductions where   EmployeeId=" + EmployeeId + " and  SalaryMonthYear=#" + SalaryMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = "insert into PRoll_ActualEmployeePF_ESI_PT_Deductions(EmployeeId, SalaryMonthYear, PFGrossAmount,EmployerPFGross, PF_EmployeePFAmount, VolPFGrossAmount,PF_EmployeeVolPFAmount,VolPFPercentage, PFEmployeerPensionFundAmount, PFEmployeerPFAmount,  EmployerAcc1PFGrossAmount, AccNo2Amount, AccNo21Amount,AccNo22Amount, ESIGrossAmount, EmployeeESIAmount, EmployerESIAmount, PTGrossAmount,PTGrossHalfYearly, PTAmount,GratuityGross,GratuityDeducted,LWFEmployeeContri,LWFEmployerContri,PTGroupRateId,GrossSalaryChallan,EmprPFContri,EPF_EPS_DiffContri,LastPayrollProcessDate,EPSWage)values( " + EmployeeId + ",'" + SalaryMonth + "',ROUND(" + Convert.ToInt64(EmployeePFGross).ToString() + ",@RoundLength),ROUND(" + Convert.ToInt64(EmployerPFGross).ToString() + ",@RoundLength),ROUND(" + Convert.ToInt64(PF_EmployeePFAmount).ToString() + ",@RoundLength),ROUND(" + Convert.ToInt64(VolPFGross).ToString() + ",@RoundLength),ROUND(" + Convert.ToInt64(PF_EmployeeVolPFAmount).ToString() + ",@RoundLength), ROUND(" + Convert.ToInt64(VolPFPercentage).ToString() + ",@RoundLength)," + PFEmployeerPensionFundAmount.ToString() + ", " + PFEmployeerPFAmount.ToString() + ",ROUND(" + Convert.ToInt64(EmployerAcc1PFGrossAmount).ToString() + ",0),ROUND(" + Convert.ToInt64(AccNo2Amount).ToString() + ",0),ROUND(" + Convert.ToInt64(AccNo21EDLIAmount).ToString() + ",0),ROUND(" + Convert.ToInt64(AccNo22Amount).ToString() + ",@RoundLength),ROUND(" + Convert.ToInt64(ESIGross).ToString() + ",@RoundLength)," + Convert.ToInt64(EmployeeESIAmount).ToString() + "," + EmployerESIAmount.ToString() + ",  ROUND(" + Convert.ToInt64(PTGross).ToString() + ", @RoundLength),ROUND(" + Convert.ToInt64(PTGrossHalfYearly).ToString() + ",@RoundLength),ROUND(" + Convert.ToInt64(PTAmount).ToString() + ",@RoundLength),ROUND(" + Convert.ToInt64(GratuityGross).ToString() + ",@RoundLength),ROUND(" + Convert.ToInt64(GratuityDeducted).ToString() + ",@RoundLength)," + EmployeeContribution.ToString() + "," + EmployerContribution.ToString() + "," + PTGroupRateId.ToString() + "," + GrossSalaryChallan.ToString() + "," + EmprPFContri.ToString() + "," + Convert.ToInt64(EPF_EPS_DiffContri).ToString() + ",#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#," + EPSWage.ToString() + ")";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);


                decimal LeaveEncashmentNetEarning = 0;
                var tmpresult1 = 0;
                // The applicability flag is written into the SQL as "1=1" or "0=1", so the
                // existence check finds nothing when leave encashment does not apply. Payments
                // included in full and final settlement are not counted by this check.
                tmpresult1 = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeLeaveEncashment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "#  and PaymentMode<>'Include in FFS' and " + (IsLeaveEncashmentApplicable ? 1 : 0) + "=1");
                if (tmpresult1 == 1)
                {
                    // Once the check passes, every encashment for the month is summed, including
                    // those paid through full and final settlement. Any existing row for head 14
                    // is removed, and one row with the rounded total is added.
                    DataTable DT = this.SmartOfficePayroll_FillDataTable("select EncashmentAmount  from PRoll_EmployeeLeaveEncashment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "#");
                    foreach (DataRow dr1 in DT.Rows)

                        LeaveEncashmentNetEarning += dr1["EncashmentAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr1["EncashmentAmount"]);
                    DataRow dr = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("EmployeeId=" + EmployeeId + " and SalaryHeadId=14 and SalaryMonthYear='" + SalaryMonth + "'").FirstOrDefault();
                    if (dr != null)
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Remove(dr);
                    objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(new object[] { EmployeeId, SalaryMonth, 14, Convert.ToInt64(LeaveEncashmentNetEarning), "true", "false" });
                }

                decimal tmpCTCAmount = 0;
                // A gratuity disbursement paid outside full and final settlement is written to the
                // company's gratuity salary head, rounded to RoundLength decimals. An existing row
                // is updated, otherwise one is added. When GratuitySalaryHeadId is 0 or less,
                // nothing changes.
                tmpresult1 = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeGratuityDisbrusment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "# and PaymentMode<>'Include in FFS'");
                if (tmpresult1 == 1)
                {
                    tmpCTCAmount = SmartOfficePayroll_ExecuteScalarDecimal("select GratuityAmount  from PRoll_EmployeeGratuityDisbrusment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "# and PaymentMode<>'Include in FFS'");
                    MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
                    MasterCompany objMasterCompany = objMasterCompanyManagement.GetMasterCompanyDetails();
                    DataRow dr = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId=" + objMasterCompany.GratuitySalaryHeadId.ToString()).FirstOrDefault();
                    if (objMasterCompany.GratuitySalaryHeadId > 0 && dr == null)
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(new object[] { EmployeeId, SalaryMonth, objMasterCompany.GratuitySalaryHeadId, Math.Round(tmpCTCAmount, RoundLength), "true", "false" });
                    else if (objMasterCompany.GratuitySalaryHeadId > 0 && dr != null) dr["ActualEarningAmount"] = Math.Round(tmpCTCAmount, RoundLength);
                }

                // Employees without a PF number or an ESI number get their supplementary PF or ESI
                // amounts zeroed before the update below writes them.
                if (IsPFNo == false)
                {
                    SupplementaryEmployeePF = 0;
                    SupplementaryEmployerPF = 0;
                    SupplementaryEmployerPensionFundPFAmount = 0;
                }
                if (IsESINo == false)
                {
                    SupplementaryEmployeeESI = 0;
                    SupplementaryEmployerESI = 0;

                }
                // The row just inserted gets its arrear grosses and supplementary amounts.
                // PTAmount is overwritten with the Int64 value, without ROUND.
                sqlCommand = " update PRoll_ActualEmployeePF_ESI_PT_Deductions set ArrearPFGrossAmount=ROUND("
                + Convert.ToInt64(TotalArrearPFGrossAmountForAllmonth).ToString() + ",@RoundLength)"
                + ",ArrearESIGrossAmount=ROUND(" + Convert.ToInt64(TotalArrearESIGrossAmountForAllmonth).ToString() + ",@RoundLength)"
                + ",SupplementaryEmployeePFAmount=ROUND(" + Convert.ToInt64(SupplementaryEmployeePF).ToString() + ",@RoundLength)"
                + ",SupplementaryVOLPF=ROUND(" + Convert.ToInt64(SupplementaryVOLPF).ToString() + ",@RoundLength)"
                + ",SupplementaryEmployerPensionFundPFAmount=ROUND(" + Convert.ToInt64(SupplementaryEmployerPensionFundPFAmount).ToString() + ",@RoundLength)"
                + ",SupplementaryEmployerPFAmount=ROUND(" + Convert.ToInt64(SupplementaryEmployerPF).ToString() + ",@RoundLength)"
                + ",SupplementaryEmployeeESIAmount=ROUND(" + Convert.ToInt64(SupplementaryEmployeeESI).ToString() + ",@RoundLength)"
                + ",SupplementaryEmployerESIAmount=ROUND(" + Convert.ToInt64(SupplementaryEmployerESI).ToString() + ",@RoundLength)"
                + ",PTAmount=" + Convert.ToInt64(PTAmount).ToString()
                + "  where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);


                // Earnings and open components are deleted again. The loop below then writes the
                // month's earning rows from the in-memory table, whatever the helpers above wrote
                // in the meantime.
                sqlCommand = " delete from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                sqlCommand = " delete from proll_EmployeeOpenComponentSalaryHeads where EmployeeId=" + EmployeeId + " and  PayrollMonth between #" + SalaryMonth + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                string tmpOpenComponentSalaryHeadId = "";
                // Each earning row goes to one of two tables. Regular heads go to the actual
                // earnings table, and open-component heads go to the open component table. A head
                // that is not in the structure is treated as regular.
                foreach (DataRow dr6line in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows)
                {
                    int tmpSalaryHeadId = Convert.ToInt32(dr6line["SalaryHeadId"]);
                    DataRow drSalaryHead = tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=" + tmpSalaryHeadId).FirstOrDefault();
                    bool IsOpenComponent = false;
                    int TDSExemptionReferenceId = 0;
                    if (drSalaryHead != null)
                    {
                        IsOpenComponent = (drSalaryHead["IsOpenComponent"] == DBNull.Value ? false : Convert.ToBoolean(drSalaryHead["IsOpenComponent"]));
                        TDSExemptionReferenceId = (drSalaryHead["TDSExemptionReferenceId"] == DBNull.Value ? 0 : Convert.ToInt16(drSalaryHead["TDSExemptionReferenceId"]));
                    }
                    decimal tmpActualEarningAmount = 0;
                    if (IsRoundFigureAmount_Earned)
                        tmpActualEarningAmount = CommonFunction.ConvertToLong(dr6line["ActualEarningAmount"]);
                    else
                        tmpActualEarningAmount = Convert.ToDecimal(dr6line["ActualEarningAmount"]);
                    if (IsOpenComponent == false)
                    {
                        SalaryHeadManagement objSalaryHeadManagement = new SalaryHeadManagement();
                        SalaryHead objSalaryHead = objSalaryHeadManagement.GetSalaryHeadDetails(tmpSalaryHeadId);
                        // Unless the head allows negative values, a negative amount is written as
                        // 0, both to the database and back into the in-memory row, so later tax
                        // steps that read the row also see 0.
                        if (objSalaryHead.IsAllowNegativeValue == false)
                        {
                            if (tmpActualEarningAmount < 0)
                            {
                                tmpActualEarningAmount = 0;
                                dr6line["ActualEarningAmount"] = 0;
                            }
                        }
                        sqlCommand = "insert into PRoll_EmployeeActualEarningSalaryHeads(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) select " + dr6line["EmployeeId"].ToString() + ",'" + Convert.ToDateTime(dr6line["SalaryMonthYear"]).ToString("yyyy-MM-dd") + "'," + dr6line["SalaryHeadId"].ToString() + "," + tmpActualEarningAmount.ToString();
                        SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                    }
                    else
                    {
                        String sqlCommand1 = "select TDSRef from proll_tdsref where TDSRefId=" + TDSExemptionReferenceId.ToString();
                        string TDSExemptionReference = SmartOfficePayroll_ExecuteScalarString(sqlCommand1);
                        // An open component is flagged as prerequisite when its TDS reference text
                        // is exactly "Tax-Prerequisite". The ids of written open components are
                        // collected as a comma list.
                        int IsPrerequisiteHead = TDSExemptionReference == "Tax-Prerequisite" ? 1 : 0;

                        sqlCommand = "insert into proll_EmployeeOpenComponentSalaryHeads(EmployeeId,PayrollMonth,SalaryHeadId,SalaryHeadAmount,IsPrerequisiteHead) select " + dr6line["EmployeeId"].ToString() + ",'" + Convert.ToDateTime(dr6line["SalaryMonthYear"]).ToString("yyyy-MM-dd") + "'," + dr6line["SalaryHeadId"].ToString() + "," + tmpActualEarningAmount.ToString() + "," + IsPrerequisiteHead.ToString();
                        SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                        tmpOpenComponentSalaryHeadId += tmpSalaryHeadId.ToString() + ",";
                    }
                }
                if (!String.IsNullOrWhiteSpace(tmpOpenComponentSalaryHeadId))
                {
                    // The trailing 0 completes the comma list. Example: "7,9," becomes
                    // "SalaryHeadId Not in (7,9,0)". If every row is an open component, the filter
                    // matches nothing, and the table is left unchanged because CopyToDataTable
                    // cannot copy an empty set.
                    tmpOpenComponentSalaryHeadId += "0";
                    DataRow[] dataOpenComponent = objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Select("SalaryHeadId Not in (" + tmpOpenComponentSalaryHeadId + ")");
                    if (dataOpenComponent.Length > 0)
                    {
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP = new DataTable();
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP = dataOpenComponent.CopyToDataTable();
                    }
                }
                foreach (DataRow dr8line in objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows)
                {
                    string tmpSalaryHeadId = dr8line["SalaryHeadId"].ToString();
                    // A remaining head is marked taxable FBP for the month only when it is FBP,
                    // paid in the reimbursement payslip, and set to have its remaining amount
                    // taxed at the end.
                    int ret = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_SalaryHeads where IsFBP=1 and IsPayInReimbrusmentPayslip=1 and IsPayRemainingAmountTaxableAtEnd=1 and SalaryHeadId=" + tmpSalaryHeadId);
                    if (ret == 1)
                    {
                        sqlCommand = "insert into Proll_TaxableFBP(SalaryHeadId,EmployeeId,SalaryMonthYear) select " + tmpSalaryHeadId + "," + dr8line["EmployeeId"].ToString() + ",'" + SalaryMonth + "'";
                        SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                    }
                }
                // Deductions are deleted for the exact month date and inserted again.
                // Open-component deductions go to the open component table without the
                // prerequisite flag, and amounts are rounded with Convert.ToInt64.
                sqlCommand = "delete from PRoll_EmployeeActualDeductionSalaryHeads where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                foreach (DataRow dr7line in objtmpPRoll_EmployeeActualDeductionSalaryHeads.Rows)
                {
                    int tmpSalaryHeadId = Convert.ToInt32(dr7line["SalaryHeadId"]);
                    DataRow drSalaryHead = tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=" + tmpSalaryHeadId).FirstOrDefault();
                    bool IsOpenComponent = false;
                    if (drSalaryHead != null)
                        IsOpenComponent = (drSalaryHead["IsOpenComponent"] == DBNull.Value ? false : Convert.ToBoolean(drSalaryHead["IsOpenComponent"]));
                    string tmpsqlCommand = "";
                    if (IsOpenComponent == false)
                        tmpsqlCommand = "insert into PRoll_EmployeeActualDeductionSalaryHeads(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) select " + dr7line["EmployeeId"].ToString() + ",'" + Convert.ToDateTime(dr7line["SalaryMonthYear"]).ToString("yyyy-MM-dd") + "'," + dr7line["SalaryHeadId"].ToString() + "," + Convert.ToInt64(dr7line["ActualDeductionAmount"]).ToString();
                    else
                        tmpsqlCommand = "insert into proll_EmployeeOpenComponentSalaryHeads(EmployeeId,PayrollMonth,SalaryHeadId,SalaryHeadAmount) select " + dr7line["EmployeeId"].ToString() + ",'" + Convert.ToDateTime(dr7line["SalaryMonthYear"]).ToString("yyyy-MM-dd") + "'," + dr7line["SalaryHeadId"].ToString() + "," + Convert.ToInt64(dr7line["ActualDeductionAmount"]).ToString();
                    SmartOfficePayroll_ExecuteNonQuery(tmpsqlCommand);
                }
                FBPCheckMonth = ",3,";
                // The company value replaces the initial assignment. A blank value falls back to
                // ",3,", in the same comma format as the tax month list.
                FBPCheckMonth = SmartOfficePayroll_ExecuteScalarString("select top 1 FBPCheckMonth from PRoll_MasterCompany");
                if (String.IsNullOrWhiteSpace(FBPCheckMonth))
                    FBPCheckMonth = ",3,";
                // The local of the same name set near the top did not touch this field, so the
                // field is set here through this.
                this.SalaryMonthVarchar = "," + tmpSalaryMonth.Month + ",";
                // Actual earnings and arrears from the financial year begin up to the salary month
                // are loaded with their TDS reference for the income step. This includes the rows
                // just written for this month.
                sqlCommand = "select PRoll_EmployeeActualEarningSalaryHeads.*,TDSExemptionReferenceId from    PRoll_EmployeeActualEarningSalaryHeads INNER JOIN    PRoll_SalaryStructureHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId where ValidTo>= #" + FinancialYearBeginMonthCheck + "# and SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId + " and SalaryStructureId=" + SalaryStructureId.ToString();
                SmartOfficePayroll_FillDataTable(sqlCommand, objtmpPRoll_EmployeeActualEarningSalaryAsOf);
                sqlCommand = "select PRoll_EmployeeArrearAmount.*,TDSExemptionReferenceId from    PRoll_EmployeeArrearAmount INNER JOIN   PRoll_SalaryStructureHeads ON PRoll_EmployeeArrearAmount.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId  where ValidTo>= #" + FinancialYearBeginMonthCheck + "# and ArrearEarnedMonth>=#" + FinancialYearBeginMonthCheck + "# and  ArrearEarnedMonth<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId + " and SalaryStructureId=" + SalaryStructureId.ToString();
                SmartOfficePayroll_FillDataTable(sqlCommand, objtmpPRoll_EmployeeArrearEarningSalaryAsOf);
                // The second structure table refers to the same DataTable, not a copy.
                this.tmpPRoll_SalaryStructureHeads2 = tmpPRoll_SalaryStructureHeads;


                // The annual income total starts from the earned amounts. The steps below add to
                // it or subtract from it.
                this.CalculateEarnedAmountTotalAnnualIncome(SalaryMonth, EmployeeId, this.tmpPRoll_SalaryStructureHeads2);

                writelog("TotalannualIncomeas from earned-" + TotalannualIncomeas.ToString());
                FinalcialYearBeginMonth = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
                FinalcialYearEndMonth = CommonFunction.GetFinancialYearEndDateByYear(FinancialYear);
                tmpresult1 = 0;
                tmpresult1 = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeLTAAdjustment where PayrollMonth=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId);
                if (tmpresult1 == 1)
                {
                    decimal tmpLTARemainingAmount = 0;
                    // An LTA balance recorded for this month is inserted as an earning on LTAId
                    // and added to the in-memory earnings, adding the schema first if the table
                    // has none. It is also marked as taxable FBP and added to annual income.
                    tmpLTARemainingAmount = SmartOfficePayroll_ExecuteScalarInt("select BalanceAmount from PRoll_EmployeeLTAAdjustment  where PayrollMonth=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId);
                    sqlCommand = "insert into PRoll_EmployeeActualEarningSalaryHeads(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) select " + EmployeeId + ",#" + SalaryMonth + "#," + LTAId.ToString() + "," + tmpLTARemainingAmount.ToString();
                    SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                    if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Count == 0)
                    {
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("EmployeeId", typeof(Int32));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryMonthYear", typeof(DateTime));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryHeadId", typeof(Int32));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("ActualEarningAmount", typeof(decimal));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsPayInSalaryPayslip", typeof(Boolean));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsShowInNetEarningOnly", typeof(Boolean));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsFBP", typeof(Boolean));
                    }
                    objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(new object[] { EmployeeId, SalaryMonth, LTAId, tmpLTARemainingAmount, true, false });
                    sqlCommand = "insert into Proll_TaxableFBP(SalaryHeadId,EmployeeId,SalaryMonthYear) select " + LTAId.ToString() + "," + EmployeeId + ",'" + SalaryMonth + "'";
                    SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                    TotalannualIncomeas += tmpLTARemainingAmount;
                    writelog("@TaxableLTAAmount" + tmpLTARemainingAmount.ToString());
                }

                // FBP remaining at the end of the year is computed after the LTA balance has been
                // added to income.
                CalculateFBPAtEnd(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                sqlCommand = "select * from PRoll_SalaryHeads where IsFBP=1";
                // Every FBP head is loaded into the instance table, whatever its name suggests.
                SmartOfficePayroll_FillDataTable(sqlCommand, objtmpPRoll_LTASalaryHeadsDataTable);
                writelog("TaxableFBPAmountEntitlement from earned-" + TaxableFBPEntitlement.ToString());
                writelog("TaxableFBPAmountProffSubmitted-" + TaxableFBPProffSubmission.ToString());
                writelog("TaxableFBPAmountAtEnd from earned-" + TaxableFBPAmountAtEnd.ToString());
                writelog("TotalannualwithFBPRemainingAmount from earned-" + TotalannualIncomeas.ToString());
                // This total sums every previous-employment row for the year, as does the loop below.
                TotalannualIncomeas += SmartOfficePayroll_ExecuteScalarDecimal("select SUM(IncomeAfterExemption) from PRoll_PreviousEmploymentIncomes  where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear.ToString());
                // The previous employment totals are accumulated with +=. This method does not
                // reset them, so they start from whatever the instance held.
                sqlCommand = "select IncomeAfterExemption,ProvidentFund,ProfessionalTax from PRoll_PreviousEmploymentIncomes where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear.ToString();
                SmartOfficePayroll_FillDataTable(sqlCommand, objPRoll_PreviousEmploymentIncomes);
                foreach (DataRow dr2 in objPRoll_PreviousEmploymentIncomes.Rows)
                {
                    TotalIncomePreviousEmployment += Convert.ToDecimal(dr2["IncomeAfterExemption"]);
                    TotalPFPreviousEmployment += Convert.ToDecimal(dr2["ProvidentFund"]);
                    TotalPTPreviousEmployment += Convert.ToDecimal(dr2["ProfessionalTax"]);
                }
                writelog("@TotalannualwithPreviousEmployment from earned-" + TotalannualIncomeas.ToString());
                decimal TotalFutureProjectionIncome = 0;
                decimal TotalGrossSalaryAandC = 0;
                // Future income is projected from heads flagged for future tax projection that are
                // neither fully exempt nor capped. Heads that accept a declaration and open
                // components are skipped. Example: qualifying heads of 20000 and 8000 give 28000 a
                // month.
                if (tmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Columns["IsConsiderFutureTaxProjection"] != null)
                {
                    DataRow[] tmpDataRow = tmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Select("IsConsiderFutureTaxProjection='true' and IsFullyExempted='false' and NonTaxableUpperLimit=0");
                    foreach (DataRow dr in tmpDataRow)
                    {
                        string tmpTaxingSalaryHeads = dr["SalaryHeadId"].ToString();
                        string tmpTaxingSalaryHeadsName = "";
                        bool IsAcceptDeclaration = SmartOfficePayroll_ExecuteScalarBool("select IsAcceptDeclaration from PRoll_SalaryHeads where SalaryHeadId=" + tmpTaxingSalaryHeads);
                        DataRow drSalaryHead = tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=" + tmpTaxingSalaryHeads).FirstOrDefault();
                        bool IsOpenComponent = false;
                        if (drSalaryHead != null)
                            IsOpenComponent = (drSalaryHead["IsOpenComponent"] == DBNull.Value ? false : Convert.ToBoolean(drSalaryHead["IsOpenComponent"]));
                        if (IsAcceptDeclaration == false && IsOpenComponent == false)
                        {
                            TotalFutureProjectionIncome += Convert.ToDecimal(dr["SalaryHeadAmount"]);
                            DataRow drSalaryHeadTaxable = tmpPRoll_SalaryStructureHeads.Select("SalaryHeadId=" + tmpTaxingSalaryHeads).FirstOrDefault();
                            if (drSalaryHeadTaxable != null)
                                tmpTaxingSalaryHeadsName = drSalaryHeadTaxable["SalaryHeadName"].ToString();
                            writelog("Remaining Month Theoritical " + tmpTaxingSalaryHeadsName + "- Amount - " + Convert.ToDecimal(dr["SalaryHeadAmount"]).ToString());
                        }
                    }
                }
                // FBP heads that neither accept a declaration nor need proof add only the part
                // above their non-taxable limit. Example: 2500 against a limit of 1600 adds 900. A
                // limit of 0 adds nothing.
                DataTable drFBPProjection = SmartOfficePayroll_FillDataTable("select SalaryHeadAmount,PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId,IsAcceptDeclaration,IsProfSubmissionRequired from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails inner join PRoll_SalaryHeads on PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId where IsFBP=1 and SalaryMonthYear=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId + " and IsAcceptDeclaration=0");
                foreach (DataRow dr in drFBPProjection.Rows)
                {
                    int tmpTaxingSalaryHeads = Convert.ToInt16(dr["SalaryHeadId"]);
                    bool tmpIsAcceptDeclaration = dr["IsAcceptDeclaration"] == DBNull.Value ? false : Convert.ToBoolean(dr["IsAcceptDeclaration"]);
                    bool tmpIsProfSubmissionRequired = dr["IsProfSubmissionRequired"] == DBNull.Value ? false : Convert.ToBoolean(dr["IsProfSubmissionRequired"]);
                    if (tmpIsProfSubmissionRequired == false)
                    {
                        decimal tmpFBPAmount = Convert.ToDecimal(dr["SalaryHeadAmount"]);
                        SalaryHeadManagement objSalaryHeadManagement = new SalaryHeadManagement();
                        decimal tmpNonTaxableUpperLimit = objSalaryHeadManagement.GetNonTaxableUpperLimitBySalaryHead(SalaryStructureId, SalaryMonth, tmpTaxingSalaryHeads);
                        if (tmpNonTaxableUpperLimit > 0 && !tmpIsAcceptDeclaration)
                        {
                            if (tmpFBPAmount > tmpNonTaxableUpperLimit)
                                TotalFutureProjectionIncome += (tmpFBPAmount - tmpNonTaxableUpperLimit);
                        }
                    }
                }

                decimal TotalFutureProjectionIncomeWithRemainingMonth = 0;
                // The monthly projection is multiplied by the months left. Example: 28900 a month
                // with 4 months left adds 115600 to annual income.
                TotalFutureProjectionIncomeWithRemainingMonth = TotalFutureProjectionIncome * RemainingMonth;
                writelog("@TotalFutureProjectionIncome with remaining month-" + RemainingMonth.ToString() + " and Thortitical for future month-" + TotalFutureProjectionIncome.ToString() + "- Total is -" + TotalFutureProjectionIncomeWithRemainingMonth.ToString());
                TotalannualIncomeas += TotalFutureProjectionIncomeWithRemainingMonth;
                GrossSalaryAandC += (TotalGrossSalaryAandC * RemainingMonth);
                writelog("@TotalannualwithFutureProjection-" + TotalannualIncomeas.ToString());
                decimal CurrentMonthExtraEarning = 0;
                decimal ExtraEarningTotal = 0;
                // Taxable additional earnings that are not one-time taxable are added from the
                // financial year begin through the salary month.
                CurrentMonthExtraEarning = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(Amount) from PRoll_ActualEmployeeAdditionalEarning inner join PRoll_AdditionalEarning  on PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId=PRoll_AdditionalEarning.AdditionalEarningId  where EmployeeId=" + EmployeeId + " and SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and SalaryMonthYear<=#" + SalaryMonth + "#  and PRoll_AdditionalEarning.IsTaxable='true' and  PRoll_AdditionalEarning.IsOneTimeTaxable='false'");
                TotalannualIncomeas += CurrentMonthExtraEarning;
                writelog("@TotalannualwithAdditionalEarning-" + TotalannualIncomeas.ToString());
                // PF deducted so far includes voluntary and supplementary PF. Future voluntary PF
                // is this month's amount times the months left. Example: 1500 with 4 months left
                // gives 6000.
                PFWithVOLPFAmountDeductedAsOf = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(PF_EmployeePFAmount)+SUM(PF_EmployeeVolPFAmount)+SUM(SupplementaryEmployeePFAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId);
                writelog("PFWithVolPF Deducted As of with Supplemtary PF-" + PFWithVOLPFAmountDeductedAsOf.ToString());
                VolPFGrossAmountForFuture = PF_EmployeeVolPFAmount * RemainingMonth;
                writelog("VolPFGrossAmountForFuture-" + VolPFGrossAmountForFuture.ToString());
                decimal PreviousEmploymentTotalPF = 0;
                PreviousEmploymentTotalPF = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(ProvidentFund) from PRoll_PreviousEmploymentIncomes   where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear.ToString());
                // Previous employment PF is added before the 80C calculation reads the PF total.
                PFWithVOLPFAmountDeductedAsOf += PreviousEmploymentTotalPF;
                CalculatePFFor80C(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                sqlCommand = "select PRoll_EmployeeTDSExemption.*,ExemptionCategory,ExemptionSubCategory,ExemptionSubCategoryMaxLimit,ExemptionName,ExcelExemptionCategory  from PRoll_EmployeeTDSExemption  inner join PRoll_TDSExemption on PRoll_EmployeeTDSExemption.TDSExemptionId=PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear.ToString();
                // The employee's declared exemptions for the year are loaded before the HRA and
                // taxable income steps.
                SmartOfficePayroll_FillDataTable(sqlCommand, objtmpEmployeeTDSExemptionDataTable);
                CalculateHRA(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                // The eligible HRA exemption computed by CalculateHRA is subtracted from annual
                // income.
                TotalannualIncomeas -= EligibleHRAExemption;
                writelog("@EligibleHRAExemption-" + EligibleHRAExemption.ToString());
                tmpresult1 = 0;
                // This check has no payment-mode filter, unlike the earlier encashment check. The
                // exempted amount is subtracted, and encashment paid through full and final
                // settlement is added to income.
                tmpresult1 = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeLeaveEncashment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "# and " + (IsLeaveEncashmentApplicable ? 1 : 0) + "=1");
                if (tmpresult1 == 1)
                {
                    decimal LeaveEncashmentExemptedAmount = 0;
                    DataTable DT = this.SmartOfficePayroll_FillDataTable("select ExemptedAmount  from PRoll_EmployeeLeaveEncashment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "#");
                    foreach (DataRow dr in DT.Rows)
                        LeaveEncashmentExemptedAmount += dr["ExemptedAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["ExemptedAmount"]);
                    TotalannualIncomeas -= LeaveEncashmentExemptedAmount;
                    writelog("LeaveEncashmentExemptedAmount-" + LeaveEncashmentExemptedAmount.ToString());
                    decimal LeaveEncashmentIncludeFFSAmount = 0;
                    DataTable DT1 = this.SmartOfficePayroll_FillDataTable("select EncashmentAmount  from PRoll_EmployeeLeaveEncashment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "#  and PaymentMode='Include in FFS'");
                    foreach (DataRow dr in DT1.Rows)
                        LeaveEncashmentIncludeFFSAmount += dr["EncashmentAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["EncashmentAmount"]);
                    TotalannualIncomeas += LeaveEncashmentIncludeFFSAmount;
                }
                tmpresult1 = 0;
                // Gratuity works the same way as encashment: the exempted amount is subtracted and
                // amounts included in full and final settlement are added.
                tmpresult1 = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeGratuityDisbrusment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "#");
                if (tmpresult1 == 1)
                {
                    decimal GratuityExemptedAmount = 0;
                    DataTable DT = this.SmartOfficePayroll_FillDataTable("select ExemptedAmount  from PRoll_EmployeeGratuityDisbrusment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "#");
                    foreach (DataRow dr in DT.Rows)
                        GratuityExemptedAmount += dr["ExemptedAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["ExemptedAmount"]);
                    TotalannualIncomeas -= GratuityExemptedAmount;
                    writelog("GratuityExemptedAmount-" + GratuityExemptedAmount.ToString());
                    decimal GratuityDisurementIncludeFFSAmount = 0;
                    DataTable DT1 = this.SmartOfficePayroll_FillDataTable("select GratuityAmount  from PRoll_EmployeeGratuityDisbrusment where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonth + "#  and PaymentMode='Include in FFS'");
                    foreach (DataRow dr in DT1.Rows)
                        GratuityDisurementIncludeFFSAmount += dr["GratuityAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["GratuityAmount"]);
                    TotalannualIncomeas += GratuityDisurementIncludeFFSAmount;
                }
                writelog("TotalannualwithAfterEligibleHRAExemption-" + TotalannualIncomeas.ToString());
                // The snapshot is taken before other income is added. One-time taxable earnings
                // for the whole financial year are added to the snapshot only, not to
                // TotalannualIncomeas.
                IncomeAfterExemptionDLessEPlusF = TotalannualIncomeas;
                decimal OneTimeTaxableAmountTotal = 0;
                OneTimeTaxableAmountTotal = SmartOfficePayroll_ExecuteScalarDecimal("SELECT   sum(Amount) FROM PRoll_ActualEmployeeAdditionalEarning INNER JOIN PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId where IsOneTimeTaxable=1 and EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinalcialYearBeginMonth + "# and #" + FinalcialYearEndMonth + "#");
                IncomeAfterExemptionDLessEPlusF += OneTimeTaxableAmountTotal;
                // Other income is added to the annual total here and to IncomeAfterIPlusJ further
                // down.
                OtherIncomeTotal = SmartOfficePayroll_ExecuteScalarDecimal("select OtherIncome1+OtherIncome2 from PRoll_EmployeeOtherIncome where FinancialYear=" + FinancialYear.ToString() + " and EmployeeId=" + EmployeeId);
                TotalannualIncomeas += OtherIncomeTotal;
                writelog("OtherIncomeTotal-" + OtherIncomeTotal.ToString());
                writelog("TotalannualwithOtherIncomeTotal-" + TotalannualIncomeas.ToString());
                sqlCommand = "select    RawTax, EducationCess,  SurCharge,    ProvidentFund, ProfessionalTax,IncomeTax  from PRoll_PreviousEmploymentIncomes where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear.ToString();
                SmartOfficePayroll_FillDataTable(sqlCommand, objPreviousEmploymentDataTable);
                // Previous employment tax, PF and PT are added with += to fields this method does
                // not reset. A null IncomeTax counts as 0.
                foreach (DataRow dr3 in objPreviousEmploymentDataTable.Rows)
                {
                    PreviousEmploymentRawTax += Convert.ToDecimal(dr3["RawTax"]);
                    PreviousEmploymentEducationCess += Convert.ToDecimal(dr3["EducationCess"]);
                    PreviousEmploymentSurCharge += Convert.ToDecimal(dr3["SurCharge"]);
                    ProvidentFund += Convert.ToDecimal(dr3["ProvidentFund"]);
                    ProfessionalTax += Convert.ToDecimal(dr3["ProfessionalTax"]);
                    PreviousIncomeTax +=dr3["IncomeTax"] == DBNull.Value ?0 : Convert.ToDecimal(dr3["IncomeTax"]);
                }
                decimal PTDeductedAsof = 0;
                decimal PTFuture = 0;
                
                // PT deducted so far includes the row written for this month. The previous
                // employment PT accumulated into ProfessionalTax is added to it.
                PTDeductedAsof = SmartOfficePayroll_ExecuteScalarDecimal(" select SUM(PTAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where SalaryMonthYear>= #" + FinancialYearBeginMonthCheck + "# and  SalaryMonthYear<=#" + SalaryMonth + "# and EmployeeId=" + EmployeeId);
                
                writelog("@@PTDeductedAsof-" + PTDeductedAsof.ToString());
                writelog("Current Month PT-" + ProfessionalTax.ToString());
                PTDeductedAsof += ProfessionalTax;
                // Future PT is the theoretical monthly PT times the months left.
                PTFuture = TheoriticalPTAmount * RemainingMonth;
                int tmpLastMonth = 0;
                decimal tmpLastMonthAmount = 0;
                // The newest PT slab in effect for this PT gross and gender supplies an optional
                // special last month and amount. Quotes in the gender are doubled to build the SQL
                // text.
                tmpLastMonth = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonth from PRoll_PTGroupRate where PTGroupId=" + this.PTGroupId.ToString() + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + PTGross.ToString() + " between MiniumSlab and MaxiumSlab and Gender='" + this.Gender.Replace("'", "''") + "' order by EffectiveFrom desc");
                tmpLastMonthAmount = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonthAmount from PRoll_PTGroupRate where PTGroupId=" + this.PTGroupId.ToString() + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + PTGross.ToString() + " between MiniumSlab and MaxiumSlab and Gender='" + this.Gender.Replace("'", "''") + "' order by EffectiveFrom desc");
                if (tmpLastMonth > 0)
                {
                    // The last-month date is built from the financial year. Months 1 to 3 fall in
                    // the next calendar year. Example: for year N, month 2 gives N+1-02-01 and
                    // month 9 gives N-09-01.
                    DateTime tmpLastMonthDate = Convert.ToDateTime(FinancialYear.ToString() + "-" + tmpLastMonth.ToString() + "-01");
                    if (tmpLastMonth >= 1 && tmpLastMonth <= 3)
                        tmpLastMonthDate = Convert.ToDateTime((FinancialYear + 1).ToString() + "-" + tmpLastMonth.ToString() + "-01");
                    if (Convert.ToDateTime(SalaryMonth).Date < tmpLastMonthDate.Date)
                    {
                        // While that month is still ahead, one future month of theoretical PT is
                        // replaced by the special amount. Example: 200 a month over 4 months with
                        // a last-month amount of 300 gives 800 - 200 + 300 = 900.
                        PTFuture = PTFuture - TheoriticalPTAmount + tmpLastMonthAmount;
                    }
                }
                writelog("@PTAmount-" + PTAmount.ToString());
                writelog("@RemainingMonth-" + RemainingMonth.ToString());
                writelog("@FuturePTDeduction-" + PTFuture.ToString());
                // An employee set for zero PT deduction has the whole PT total zeroed before it is
                // subtracted from income.
                TotalPTDeduction = PTDeductedAsof + PTFuture;
                string tmpASsql = "select top 1 IsZeroPTDeduction from Employees where EmployeeId=" + EmployeeId;
                bool tmpSIsZeroPTDeduction = this.SmartOfficePayroll_ExecuteScalarBool(tmpASsql);
                if (tmpSIsZeroPTDeduction) TotalPTDeduction = 0;
                writelog("@TotalPTDeduction-" + TotalPTDeduction.ToString());
                TotalannualIncomeas -= TotalPTDeduction;
                writelog("@TotalannualwithAfterPTDeduction-" + TotalannualIncomeas.ToString());
                // These totals are built from the snapshot, not from TotalannualIncomeas. They
                // subtract PT and then add other income.
                IncomeAfterGLessH = IncomeAfterExemptionDLessEPlusF - TotalPTDeduction;
                IncomeAfterIPlusJ = IncomeAfterGLessH + OtherIncomeTotal;
                // When TDS does not apply, taxable income, 80GG and income tax are not computed.
                // When it applies, they run in that order because each builds on the one before.
                if (IsTDSNotApplicable == false)
                {
                    CalculateTaxableIncome(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);

                    Calculate80GG(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                    CalculateIncomeTax(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                }
                // Tax computation rows for this month, and rows with no month, are deleted before
                // the post-tax step runs. This happens whether or not tax was computed.
                sqlCommand = "delete from PRoll_EmployeeTaxComputation where EmployeeId=" + EmployeeId + " and (PayrollMonth=#" + tmpSalaryMonth.ToString("yyyy-MM-dd") + "# or PayrollMonth is null)";
                SmartOfficePayroll_ExecuteNonQuery(sqlCommand);
                CalculatePostITCalculation(SalaryMonth, EmployeeId, tmpPRoll_SalaryStructureHeads);
                writelog("End------------------------------------------------------------------------------------------");
                // ReturnMessage is an instance field that this method does not set. The result is
                // whatever the helpers left in it.
                return ReturnMessage;
            }
        }
    }
}
