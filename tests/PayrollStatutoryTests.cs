using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using Xunit;
using static Tests.PayrollTests;

namespace Tests
{
    /// <summary>
    /// Income tax, settlement, daily wages, arrears and registers of the payroll library, on the masters PayrollTests
    /// makes (structure 9301: Basic half the gross, HRA 40% of Basic, Conveyance 1600, Special the rest). Employees here
    /// are numbered 9350 and up. Tax: financial year 2032 (April 2032 to March 2033) with slabs 0-250000 nil,
    /// 250001-500000 5%, 500001-1000000 20%, above 30%; standard deduction 50000; rebate up to 12500 where the taxable
    /// income is at most 500000; cess 4%.
    /// </summary>
    public class PayrollStatutoryTests
    {
        public PayrollStatutoryTests()
        {
            new PayrollTests();
            TestDatabase.EnsureMasters(typeof(PayrollStatutoryTests), () =>
            {
                for (DateTime dtMonth = new DateTime(2032, 6, 1); dtMonth <= new DateTime(2033, 3, 1); dtMonth = dtMonth.AddMonths(1))
                    Execute("INSERT INTO PRoll_Month (PayrollMonthId, PayrollMonth, PayrollBeginDate, PayrollEndDate, SalaryCalendayDays, DailyHours, IsAttendanceLocked) VALUES (" + dtMonth.ToString("yyMM") + ", '" + dtMonth.ToString("yyyy-MM-dd") + "', '" + dtMonth.ToString("yyyy-MM-dd") + "', '" + dtMonth.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd") + "', 30, 8, 0)");
                var objITSlabManagement = new ITSlabManagement();
                foreach (string strGender in new[] { "Male", "Female" })
                {
                    foreach (decimal[] arrSlab in new[] { new decimal[] { 0, 250000, 0 }, new decimal[] { 250001, 500000, 5 }, new decimal[] { 500001, 1000000, 20 }, new decimal[] { 1000001, 999999999, 30 } })
                        objITSlabManagement.AddITSlab(new ITSlab { EffectiveFrom = new DateTime(2032, 4, 1), Amount_Minium = arrSlab[0], Amount_Maxium = arrSlab[1], DeductionPercentage = arrSlab[2], Gender = strGender, MinAge = 0, MaxAge = 59 });
                }
                Execute("INSERT INTO PRoll_TaxRebate (FinancialYear, OlRegimeFinancialYear, RebateAmount, RebateMinTaxableAmount, RebateMaxTaxableAmount, EducationCessPercentage) VALUES (2032, '2032', 12500, 0, 500000, 4)");
                // Every head of structure 9301 is a plain taxable allowance (the "Special Allowance" reference).
                Execute("INSERT INTO PRoll_TDSRef (TDSRefId, TDSRef, IsTaxable, IsDisplayInForm16Gross, IsDisplayInFormSec10Exemption) VALUES (16, 'Special Allowance', 1, 1, 0)");
                Execute("UPDATE PRoll_SalaryStructureHeads SET TDSExemptionReferenceId=16 WHERE SalaryStructureId=9301");
                Execute("INSERT INTO PRoll_TDSStanderedDeduction (EffectiveFinancialYear, DeductionAmount) VALUES (2032, 50000)");
                Execute("INSERT INTO PRoll_TDSExemption (TDSExemptionId, ExemptionName, ExemptionCategory, ExcelExemptionCategory, MaxExemptionLimit, SeprateExemptionLimit, EffectiveFinancialYear) VALUES (9351, '80C - Life insurance premium', 'A. Section 80C', '80C_LIC', 150000, 150000, 2032)");
                // The rate screen saves the special PF ceiling with the rates.
                Execute("UPDATE PRoll_PF_ESICRates SET SpecialCutOff=15000, IsApplySpecialCutOff=0 WHERE SpecialCutOff IS NULL");
                // Structure 9351 of the daily-wage workers: one head, the employee's day wage for a day present.
                Head(9351, "Day wage", 1);
                Execute("INSERT INTO PRoll_Formula (FormulaId, FormulaName, Expression, Component) VALUES (9351, 'Day wage when present', '{DailyWage1}*{DailyPresent}', '{DailyWage1}$')");
                Execute("INSERT INTO PRoll_SalaryStructure (SalaryStructureId, SalaryStructureName, IsSalaryRateDefinedOnGross, SalaryCalendarDays, FormulaId, SalaryCalendarFormulaId) VALUES (9351, 'Daily wages', 0, 30, 0, 0)");
                StructureHead(9351, "PayDays", "Formula", 9351, 0, 1, 9351);
            });
        }

        [Fact]
        public void IncomeTaxOfAYearIsSpreadOverTheMonthsAndGoesIntoTheChallanAndForm24Q()
        {
            AddEmployee(9351, 100000, "Male", false);
            // An 80C declaration of 100000 for the year, proof given.
            new EmployeeTDSExemptionManagement().AddEmployeeTDSExemption(new EmployeeTDSExemption { EmployeeId = 9351, FinancialYear = 2032, TDSExemptionId = 9351, DeclaredAmount = 100000, ActualAmount = 100000, LanlordName = "", LanlordAddress = "", LanlordPANNumber = "" });
            for (DateTime dtMonth = new DateTime(2032, 4, 1); dtMonth <= new DateTime(2033, 3, 1); dtMonth = dtMonth.AddMonths(1))
                new OverrideManagement().AddOverridePayDays(9351, dtMonth, 30);

            TaxEveryMonth(() => Process("9351", "2032-04-01", true, "2033-03-01"));

            // 1200000 a year less PT 2400, the declaration and the standard deduction: 1047600. Slabs: 12500 + 100000 +
            // 30% of 47600 = 126780; no rebate above 500000; cess 4% = 5071; 131851 spread over twelve months.
            Assert.Equal("250000|0|0;250000|5|12500;500000|20|100000;47600|30|14280", Rows("select AmountOnTaxCalculated, DeductionPercentage, TotalTDSCalculated from Proll_EmployeeTDSCalculation where EmployeeId=9351 order by Amount_Minium"));
            Assert.Equal("1047600|0|5071|10988|10565|423", Rows("select TaxableAmount, RebateAmount, EducationCessAmount, TotalTaxDeducted, CurentMonthRawTax, CurentMonthEducationCess from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=9351 and SalaryMonthYear='2032-04-01'"));
            Assert.Equal("131851", Rows("select sum(TotalTaxDeducted) from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=9351"));
            Assert.Equal("100000|12988|87012", Rows("select GrossTotal, TotalDeduction, NetEarning from PRoll_EmployeeNetEarnings where EmployeeId=9351 and PayrollMonth='2032-04-01'"));
            DataRow objSummary = new EmployeesITSummaryManagement().GetEmployeesITSummaryDataTable("2032").Select("EmployeeId=9351").Single();
            Assert.Equal("1047600|131851|131851|100000", string.Join("|", new[] { "TotalTaxableIncome", "TotalPayableTax", "TotalTaxDeductedAsof", "QualifyAmount" }.Select(c => Convert.ToDecimal(objSummary[c]).ToString("0"))));

            // April's tax paid with the month's PF/ESI/IT challan, then allotted to the employee in Form 24Q.
            var objChallanManagement = new MonthlyPF_PT_ESI_ITChallanDetailsManagement();
            objChallanManagement.AddMonthlyPF_PT_ESI_ITChallanDetails(new MonthlyPF_PT_ESI_ITChallanDetails { PayrollMonth = new DateTime(2032, 4, 1), PFAmountDeposited = 1800, PFDepositedDate = new DateTime(2032, 5, 10), PFChallanNo = "PF-04", ESIDepositedDate = new DateTime(2032, 5, 12), ESIChallanNo = "ESI-04", ESIAmountDeposited = 0, ITAmountDeposited = 10988 });
            DataRow objChallan = objChallanManagement.GetMonthlyPF_PT_ESI_ITChallanDetailssDataTable(new DateTime(2032, 4, 1)).Rows.Cast<DataRow>().Single();
            Assert.Equal("1800|PF-04|10988", Convert.ToDecimal(objChallan["PFAmountDeposited"]).ToString("0") + "|" + objChallan["PFChallanNo"] + "|" + Convert.ToDecimal(objChallan["ITAmountDeposited"]).ToString("0"));

            var objForm24Q = new Form24QChallanDetailsManagement();
            objForm24Q.AddForm24QChallanDetails(new Form24QChallanDetails { PayrollMonth = new DateTime(2032, 4, 1), AmountDeposited = 10988, TDS = 10565, EducationCess = 423, BSRCode = "0510002", VoucherNo = "IT-04", VoucherDate = new DateTime(2032, 5, 7), DeductionDate = new DateTime(2032, 4, 30), PaymentDate = new DateTime(2032, 5, 7), MinorHeadCode = "200" });
            int intChallanId = objForm24Q.GetForm24QChallanDetailss("VoucherNo='IT-04'").Single().Form24QChallanDetailsId;
            Func<string> Pending = () => string.Join(",", objForm24Q.GetForm24QEmployeeChallanDetailssDataTable(new DateTime(2032, 4, 1), "Employees.EmployeeId between 9350 and 9359").Rows.Cast<DataRow>().Select(r => r["EmployeeCode"] + ":" + Convert.ToDecimal(r["TotalTaxDeducted"]).ToString("0")));
            Assert.Equal("P9351:10988", Pending());
            objForm24Q.AddForm24QEmployeeChallanDetails(new Form24QEmployeeChallan { Form24QChallanDetailsId = intChallanId.ToString(), EmployeeId = 9351, PayrollMonth = new DateTime(2032, 4, 1) });
            Assert.Equal("", Pending());
            DataRow objIncluded = objForm24Q.GetForm24QEmployeeChallanDetailssIncludedEmployeesDataTable(new DateTime(2032, 4, 1), intChallanId.ToString()).Rows.Cast<DataRow>().Single();
            Assert.Equal("P9351|10988|10565|423", objIncluded["EmployeeCode"] + "|" + Convert.ToDecimal(objIncluded["TotalTaxDeducted"]).ToString("0") + "|" + Convert.ToDecimal(objIncluded["CurentMonthRawTax"]).ToString("0") + "|" + Convert.ToDecimal(objIncluded["CurentMonthEducationCess"]).ToString("0"));
        }

        /// <summary>A month's challan read back to be edited keeps its IT amount, so saving it again keeps the amount too.</summary>
        [Fact]
        public void AChallanReadBackToBeEditedKeepsItsITAmount()
        {
            var objChallanManagement = new MonthlyPF_PT_ESI_ITChallanDetailsManagement();
            objChallanManagement.AddMonthlyPF_PT_ESI_ITChallanDetails(new MonthlyPF_PT_ESI_ITChallanDetails { PayrollMonth = new DateTime(2032, 7, 1), PFAmountDeposited = 1800, PFDepositedDate = new DateTime(2032, 8, 10), PFChallanNo = "PF-5290", ESIDepositedDate = new DateTime(2032, 8, 12), ESIChallanNo = "ESI-5290", ESIAmountDeposited = 0, ITAmountDeposited = 5290 });
            string strId = Rows("select MonthlyPF_PT_ESI_ITChallanId from MonthlyPF_PT_ESI_ITChallanDetails where PFChallanNo='PF-5290'");

            MonthlyPF_PT_ESI_ITChallanDetails objChallan = objChallanManagement.GetMonthlyPF_PT_ESI_ITChallanDetailsDetails(int.Parse(strId));
            objChallanManagement.UpdateMonthlyPF_PT_ESI_ITChallanDetails(objChallan);

            Assert.Equal("5290|5290", objChallan.ITAmountDeposited.ToString("0") + "|" + Value("select ITAmountDeposited from MonthlyPF_PT_ESI_ITChallanDetails where MonthlyPF_PT_ESI_ITChallanId=" + strId));
        }

        /// <summary>The month's tax computation keeps the tax deducted so far in the year (April's 13588, a twelfth of the year's 163051), not the year's PT.</summary>
        [Fact]
        public void TheTaxComputationKeepsTheTaxDeductedSoFarInTheYear()
        {
            AddEmployee(5071, 100000, "Male", false);
            new OverrideManagement().AddOverridePayDays(5071, new DateTime(2032, 4, 1), 30);

            TaxEveryMonth(() => Process("5071", "2032-04-01", true));

            Assert.Equal("13588", Value("select TotalEmploymentTaxDeductedAsOf from PRoll_EmployeeTaxComputation where EmployeeId=5071"));
        }

        /// <summary>The CTC report of a month writes its amounts in English digits, in Hindi ones when the company asks.</summary>
        [Fact]
        public void TheCTCReportWritesItsAmountsInHindiDigitsOnlyWhenTheCompanyAsks()
        {
            AddEmployee(5052, 20000, "Male", false);
            Execute("UPDATE Employees SET Designation='1' WHERE EmployeeId=5052");
            new OverrideManagement().AddOverridePayDays(5052, new DateTime(2032, 5, 1), 30);
            Process("5052", "2032-05-01", true);
            Func<string> TotalEarning = () => new RepotManagement().EmployeeCTCReport("5052", "2032-05-01").Rows[0]["TotalEarning"].ToString();

            Assert.Equal("20,000.00", TotalEarning());
            Execute("UPDATE PRoll_MasterCompany SET IsShowHindi=1");
            try { Assert.Equal("\u0968\u0966,\u0966\u0966\u0966.\u0966\u0966", TotalEarning()); }
            finally { Execute("UPDATE PRoll_MasterCompany SET IsShowHindi=0"); }
        }

        /// <summary>The CTC report of a month deducts an employee's voluntary PF (500 a month) with his PF (1800), and
        /// lists the employer's PF (pension 1250 and the rest 550) apart.</summary>
        [Fact]
        public void TheCTCReportDeductsTheVoluntaryPFWithThePF()
        {
            AddEmployee(5051, 40000, "Male", false);
            Execute("UPDATE Employees SET Designation='1' WHERE EmployeeId=5051");
            Execute("INSERT INTO PRoll_EmployeesVolPF (EmployeeId, EmployeeVolPFId, EffectiveFrom, IsPFVolPercent, PFVolAmount, PFVolPercent, RecordStatus) VALUES (5051, 5051, '2032-04-01', 0, 500, 0, 1)");
            new OverrideManagement().AddOverridePayDays(5051, new DateTime(2032, 5, 1), 30);
            Process("5051", "2032-05-01", true);

            DataRow objRow = new RepotManagement().EmployeeCTCReport("5051", "2032-05-01").Rows[0];

            Assert.Equal("PF/PT/ESI/|2,300.00/200.00/0.00/|2,500.00|37,500.00|CPF/CESI|1,800.00/0.00|1,800.00", string.Join("|", new[] { "DeductionHeadName", "DeductionHeadAmount", "TotalDeduction", "TotalOnHand", "EarningBHeadName", "EarningBHeadAmount", "TotalEarningB" }.Select(c => objRow[c].ToString().Replace(Environment.NewLine, "/"))));
        }

        /// <summary>The Factories Act form of an employee not yet confirmed (no confirmation date stored) leaves that
        /// date blank.</summary>
        [Fact]
        public void TheFactoriesActFormLeavesADateThatIsNotStoredBlank()
        {
            AddEmployee(5073, 20000, "Female", false);

            DataRow objRow = new RepotManagement().FactoryAct("5073", "2032-05-01", "Works 5073", "Factories Act, 1948", "Maharashtra").Rows[0];

            Assert.Equal("P5073|01-Jan-2030|01-Jan-1990|", string.Join("|", objRow["EmployeeCode"], objRow["DOJ"], objRow["DOB"], objRow["DOC"]));
        }

        [Fact]
        public void AnOverriddenMonthsTaxIsSplitIntoTaxAndTheYearsCess()
        {
            // April 2032's tax of employee 4502 is overridden to 10400: 10000 tax and 400 cess at the year's 4%.
            Execute("INSERT INTO PRoll_ActualEmployeePF_ESI_PT_Deductions (EmployeeId, SalaryMonthYear, TotalTaxDeducted, CurentMonthRawTax, CurentMonthEducationCess) VALUES (4502, '2032-04-01', 0, 0, 0)");
            new EmployeeTDSExemptionManagement().UpdateTDSDeductedAmount("4502", "2032-04-01", "10400");
            Assert.Equal("10400|10000|400", Value("select TotalTaxDeducted, CurentMonthRawTax, CurentMonthEducationCess from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=4502"));
        }

        [Fact]
        public void DailyWagesArePaidForEachDayPresentWithPFOnTheDaysCeiling()
        {
            Execute("INSERT INTO Employees (EmployeeId, EmployeeCode, EmployeeName, EmployeeCodeInDevice, CompanyId, DepartmentId, CategoryId, SalaryStructureId, Location, RecordStatus, DOJ, DOR, DOB, SalaryCalculateFrom, Status, Gender, ISPFNo, ISESINo, ModeOfSalaryCalculation, ShiftType, DailyWage1) VALUES (9361, 'P9361', 'Employee 9361', '9361', 9301, 1, 9301, 9351, 1, 1, '2030-01-01', '3000-01-01', '1990-01-01', '2030-01-01', 'Working', 'Male', 1, 0, 'Daily', 'Single Shift in a Day', 800)");
            // June 2032 (no punches stored before): every day but Sundays and the 2nd.
            PunchMonth(9361, "2032-06", 2);

            var objSystemUser = new ralroNor.ClassObj.SystemUser { IsAdmin = 1 };
            var objProcess = new EmployeePayRollProcess { EmployeeID = "9361", ModeOfCalculation = "Daily", Fromdatepicker = new DateTime(2032, 6, 1), Todatepicker = new DateTime(2032, 6, 30), SalaryFromMonth = new DateTime(2032, 6, 1), SalaryToMonth = new DateTime(2032, 6, 30), IsRecalculated = true };
            new EmployeePayRollProcessManagement { objSystemUser = objSystemUser, objEmployeePayRollProcess = objProcess }.ProcessDailyPayroll(objProcess, objSystemUser);

            // 25 days present at 800, the 2nd absent, four Sundays weekly off; PF 12% of the day's share of the 15000
            // ceiling (500) = 60 a day present.
            Assert.Equal("30|25|1|20000|1500|18500", Rows("select count(*), sum(PresentDays), sum(AbsentDays), (select sum(SalaryHeadAmount) from Proll_EmployeeDailyEarnedSalary where EmployeeId=9361), (select sum(PFEmployeeAmount) from Proll_EmployeeDailyStatuory where EmployeeId=9361), sum(NetEarning) from PRoll_EmployeeDailyActualPresentDays where EmployeeId=9361"));
            Assert.Equal("2032-06-01|1|800|740;2032-06-02|0|0|0;2032-06-06|0|0|0", Rows("select substr(d.AttendanceDate,1,10), d.PresentDays, e.SalaryHeadAmount, d.NetEarning from PRoll_EmployeeDailyActualPresentDays d inner join Proll_EmployeeDailyEarnedSalary e on e.EmployeeId=d.EmployeeId and e.AttendanceDate=d.AttendanceDate where d.EmployeeId=9361 and d.AttendanceDate in ('2032-06-01','2032-06-02','2032-06-06') order by d.AttendanceDate"));
        }

        [Fact]
        public void FinalSettlementPaysTheLeaveBalanceAndRecordsGratuityAndEncashment()
        {
            // Employee 9371 (Basic 15000) joined in 2026 and left on 20 May 2032 with 12 days of earned leave.
            AddEmployee(9371, 30000, "Male", false);
            Execute("UPDATE Employees SET DOJ='2026-01-01', DOR='2032-05-20', Status='Resigned', SalaryHoldFrom='2032-05-20' WHERE EmployeeId=9371");
            Execute("INSERT INTO LeaveTypes (LeaveTypeId, FullLeaveName, LeaveTypeCode, RecordStatus, IsLeaveEncashment, LeaveEncashmentMinBalance) VALUES (9371, 'Earned leave 9371', 'EL9371', 1, 1, 1)");
            Execute("INSERT INTO EmployeesLeavesBalance (EmployeeId, LeaveTypeId, LeaveYear, LeaveBalance) VALUES (9371, 9371, 2032, 12)");
            new OverrideManagement().AddOverridePayDays(9371, new DateTime(2032, 5, 1), 20);
            // May to August processed with their attendance, as the monthly runs would have; the settlement run reads them.
            Process("9371", "2032-05-01", true, "2032-08-01");

            // The settlement screen records 10 of the 12 days encashed and gratuity of 15/26 of Basic for 6 full years.
            new EmployeeLeaveEncashmentManagement().AddEmployeeLeaveEncashment(new EmployeeLeaveEncashment { EmployeeId = 9371, LeaveTypeId = 9371, LeaveYear = 2032, NoOfEncashLeave = 10, EncashmentAmount = 5000, ExemptedAmount = 5000, TaxableAmount = 0, PayMonth = new DateTime(2032, 5, 1), PaymentMode = "Include in FFS", ChequeDDNo = "" });
            new EmployeeGratuityDisbrusmentManagement().AddEmployeeGratuityDisbrusment(new EmployeeGratuityDisbrusment { EmployeeId = 9371, SalaryConsidered = "Basic", NoOfYears = 6, Salary = 15000, GratuityAmount = 51923, ExemptedAmount = 51923, TaxableAmount = 0, PayMonth = new DateTime(2032, 5, 1), PaymentMode = "Include in FFS", ChequeDDNo = "" });
            new EmployeeFinalSettlementDetailsManagement().AddEmployeeFinalSettlementDetails(new EmployeeFinalSettlementDetails { EmployeeId = 9371, SettlementDoneOn = new DateTime(2032, 6, 15), ResginationSubmittedOn = new DateTime(2032, 4, 20), DateOfLeaving = new DateTime(2032, 5, 20), TotalNoticePeriodDays = 30, NoticePeriodDaysServed = 30, PayrollMonth1 = new DateTime(2032, 5, 1), PayrollMonth1DaysWorked = 20, NoOfYears = 6, GratuityAmount = 51923, EncachLeaveTypeId1 = 9371, LeaveType1EncashLeavedAmount = 5000, LeaveType1EncashBalance = 10, PaymentMode = "Cash" });

            // The month of leaving is paid for 20 of 30 days: Basic 10000.
            Assert.Equal("10000", Rows("select SalaryHeadAmount from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=9371 and SalaryMonthYear='2032-05-01' and SalaryHeadId=9301"));
            Assert.Equal("1|2032-06-15", Rows("select IsFinalSettlementDone, substr(SettlementDate,1,10) from Employees where EmployeeId=9371"));
            var objSettlement = new EmployeeFinalSettlementDetailsManagement().GetEmployeeFinalSettlementDetailsDetailsByEmployeeId("9371");
            Assert.Equal("6|51923|5000|20", objSettlement.NoOfYears + "|" + objSettlement.GratuityAmount.ToString("0") + "|" + objSettlement.LeaveType1EncashLeavedAmount.ToString("0") + "|" + objSettlement.PayrollMonth1DaysWorked);
            Assert.Equal("10|5000|51923", Rows("select (select NoOfEncashLeave from PRoll_EmployeeLeaveEncashment where EmployeeId=9371), (select EncashmentAmount from PRoll_EmployeeLeaveEncashment where EmployeeId=9371), (select GratuityAmount from PRoll_EmployeeGratuityDisbrusment where EmployeeId=9371)"));

            // Encashing 10 days leaves 2 days of balance; the settlement run of August (run on the 1st) pays what is left at
            // the Basic day rate of the month of leaving: 2 x 15000 / 30 = 1000, as an additional earning of August.
            Assert.Equal("2", Rows("select LeaveBalance from EmployeesLeavesBalance where EmployeeId=9371"));
            Execute("UPDATE Employees SET IsFinalSettlementDone=0 WHERE EmployeeId=9371");
            Execute("UPDATE PRoll_MasterCompany SET FinalSettlementRunOn=1");
            new RecalculatePayrollManagement().RecalculateFullandFinalSettlement("2032-08-20");
            Assert.Equal("1|1000", Rows("select AdditionalEarningId, Amount from PRoll_ActualEmployeeAdditionalEarning where EmployeeId=9371 and SalaryMonthYear like '2032-08-01%'"));
            Assert.Equal("1", Rows("select IsFinalSettlementDone from Employees where EmployeeId=9371"));
        }

        /// <summary>A cash-out of 2031's leave paid in January 2032, changed from 3 days to 4: the 3 days go back to the
        /// 2031 balance they came from and the 4 days come off it; 2032's balance is not touched.</summary>
        [Fact]
        public void ChangingALeaveCashOutGivesTheOldDaysBackToItsLeaveYear()
        {
            AddEmployee(4301, 30000, "Male", false);
            Execute("INSERT INTO LeaveTypes (LeaveTypeId, FullLeaveName, LeaveTypeCode, RecordStatus, IsLeaveEncashment, LeaveEncashmentMinBalance) VALUES (4301, 'Earned leave 4301', 'EL4301', 1, 1, 1)");
            foreach (int intYear in new[] { 2030, 2031, 2032 })
                Execute("INSERT INTO EmployeesLeavesBalance (EmployeeId, LeaveTypeId, LeaveYear, LeaveBalance) VALUES (4301, 4301, " + intYear + ", " + (intYear == 2032 ? 5 : 10) + ")");
            var objManagement = new EmployeeLeaveEncashmentManagement();
            var objCashOut = new EmployeeLeaveEncashment { EmployeeId = 4301, LeaveTypeId = 4301, LeaveYear = 2031, NoOfEncashLeave = 3, MaxAmount = 10000, EncashmentAmount = 1500, ExemptedAmount = 1500, TaxableAmount = 0, PayMonth = new DateTime(2032, 1, 1), PaymentMode = "Cash", ChequeDDNo = "" };
            objManagement.AddEmployeeLeaveEncashment(objCashOut);
            Assert.Equal("7|5", Value("select (select LeaveBalance from EmployeesLeavesBalance where EmployeeId=4301 and LeaveYear=2031), (select LeaveBalance from EmployeesLeavesBalance where EmployeeId=4301 and LeaveYear=2032)"));

            objCashOut.EmployeeLeaveEncashmentId = Convert.ToInt32(Value("select EmployeeLeaveEncashmentId from PRoll_EmployeeLeaveEncashment where EmployeeId=4301"));
            objCashOut.NoOfEncashLeave = 4;
            objCashOut.EncashmentAmount = objCashOut.ExemptedAmount = 2000;
            objManagement.UpdateEmployeeLeaveEncashment(objCashOut);
            Assert.Equal("6|5", Value("select (select LeaveBalance from EmployeesLeavesBalance where EmployeeId=4301 and LeaveYear=2031), (select LeaveBalance from EmployeesLeavesBalance where EmployeeId=4301 and LeaveYear=2032)"));
        }

        [Fact]
        public void ThePFRegisterFillsThePayrollDataSetFromTheProcessedMonth()
        {
            AddEmployee(9381, 24000, "Male", false);
            AddEmployee(9382, 40000, "Female", false);
            new OverrideManagement().AddOverridePayDays(9381, new DateTime(2032, 5, 1), 30);
            new OverrideManagement().AddOverridePayDays(9382, new DateTime(2032, 5, 1), 27);
            Process("9381,9382", "2032-05-01", true);

            DataSet objDataSet = new RepotManagement().PFMonthlyReport("9381,9382", "2032-05-01");
            List<DataTable> lstTables = new ReportControllerManagement().PFRegister_Click(objDataSet, "2032-05-01");

            // Basic 12000 in full; 20000 for 27 of 30 days = 18000, the PF gross held at 15000; pension 8.33% of it and
            // the employer's EPF the rest of 12% (999.6 rounds to 1000, leaving 440).
            var objRegister = lstTables.OfType<Payroll.PFMonthlyReportDataTable>().Single();
            Assert.Equal(new[] { "P9381|PC|12000|1440|1000|440|0", "P9382|PC|15000|1800|1250|550|3" },
                objRegister.Rows.Cast<Payroll.PFMonthlyReportRow>().Select(r => r.EmployeeCode + "|" + r.CompanySName + "|" + r.EmployeePFGross + "|" + r.EmployeeContriEPF + "|" + r.EmployerContritEPS + "|" + r.EmployerContritEPF + "|" + r.AbsentDays.ToString("0")).OrderBy(x => x));
        }

        /// <summary>Tax of one month that is the whole year's income (March, nothing left to project): income less PT 200
        /// and the standard deduction 50000; each slab taxes from its minimum to its maximum; the rebate takes away up
        /// to 12500 at 500000 and not a rupee above; cess is 4% of what is left, rounded to the rupee.</summary>
        [Theory]
        [InlineData(9391, 300200, "250000|0|0")]          // the top of the nil slab
        [InlineData(9392, 550200, "500000|12500|0")]      // the top of the rebate: 12500 of slab tax, all rebated
        [InlineData(9393, 550210, "500010|0|13002")]      // 10 over: 12500 + 20% of 10, no rebate, cess 500
        public void TaxFollowsTheSlabsTheRebateLimitAndTheCess(int intEmployeeId, int intGross, string strExpected)
        {
            AddEmployee(intEmployeeId, intGross, "Male", false);
            new OverrideManagement().AddOverridePayDays(intEmployeeId, new DateTime(2033, 3, 1), 30);

            TaxEveryMonth(() => Process(intEmployeeId.ToString(), "2033-03-01", true));

            Assert.Equal(strExpected, Rows("select TaxableAmount, RebateAmount, TotalTaxDeducted from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + intEmployeeId));
        }

        [Fact]
        public void EachNewPayrollMonthTakesTheCarriedForwardChecklistItems()
        {
            Execute("INSERT INTO Proll_CheckBoxList (CheckBoxListID, IsCarryForward) VALUES (9357, 1)");

            foreach (DateTime dtMonth in new[] { new DateTime(2037, 1, 1), new DateTime(2037, 2, 1) })
                new PRoll_MonthManagement().AddPRoll_Month(new PRoll_Month { PayrollMonth = dtMonth, PayrollBeginDate = dtMonth, PayrollEndDate = dtMonth.AddMonths(1).AddDays(-1), SalaryCalendayDays = 30, DailyHours = 8 });

            Assert.Equal("2037-01|False;2037-02|False", Rows("select PayrollMonth, IsCarryForward from Proll_MonthCheckBoxList where CheckBoxListID=9357 order by PayrollMonth"));
        }

        [Fact]
        public void TheITProjectionOfTheYearTakesTheProcessedMonth()
        {
            AddEmployee(9356, 60000, "Male", false);
            new OverrideManagement().AddOverridePayDays(9356, new DateTime(2032, 6, 1), 30);
            TaxEveryMonth(() => Process("9356", "2032-06-01", true));

            DataSet objProjection = new EmployeeTDSExemptionManagement().GetEmployeeITProjection(9356, new DateTime(2032, 4, 1), new DateTime(2033, 3, 1), 2032, false);

            // June's pay of 60000 as earned; PF (12% of the 15000 ceiling) and PT 200 for every month of the year, the months
            // not paid yet worked out from the structure.
            DataRow objTotals = objProjection.Tables[objProjection.Tables.Count - 1].Rows[0];
            Assert.Equal("P9356|60000|21600|2400", string.Join("|", objTotals["EmployeeCode"], objTotals["TotalGrossSalary_A"], objTotals["TotalPFDeductionFor80C"], objTotals["TotalPTDeduction_C"]));
        }

        [Fact]
        public void PFForm5ListsTheListedEmployeesWhoJoinedThePFInTheMonth()
        {
            PFFormEmployeesPaid();
            Assert.Equal("P9385|MH/9385|UAN9385|Father 9385|1990-01-01|Male|2032-07-10", Cells(new RepotManagement().PFForm5("9385,9386", "2032-07-01"), "EmployeeCode", "PFNo", "UANNo", "FatherHusbandName", "DOB", "Gender", "DateOfJoiningPF"));
        }

        [Fact]
        public void PFForm10ListsTheListedEmployeesWhoLeftThePFInTheMonth()
        {
            PFFormEmployeesPaid();
            Assert.Equal("P9386|Employee 9386|Husband 9386|2032-07-31|Retirement", Cells(new RepotManagement().PFForm10("9385,9386", "2032-07-01"), "EmployeeCode", "EmployeeName", "FatherHusbandName", "DateOfExitPF", "ReasonForLeaving"));
        }

        [Fact]
        public void PFForm3AHasTheStoredPFOfEachMonthOfTheFinancialYear()
        {
            PFFormEmployeesPaid();
            // PF wages, the employee's 12%, the employer's EPF and the pension fund's 8.33%, as the run stored them.
            Assert.Equal("P9385|2032-07-01|12000|1440|440|1000;P9385|2033-03-01|12000|1440|440|1000;P9386|2032-07-01|15000|1800|550|1250",
                Cells(new RepotManagement().PFForm3A("9385,9386", "2032"), "EmployeeCode", "SalaryMonthYear", "PFGrossAmount", "PF_EmployeePFAmount", "PFEmployeerPFAmount", "PFEmployeerPensionFundAmount"));
        }

        [Fact]
        public void PFForm6AHasTheYearsTotalsOfTheStoredPF()
        {
            PFFormEmployeesPaid();
            Assert.Equal("P9385|Employee 9385|24000|2880|880|2000;P9386|Employee 9386|15000|1800|550|1250",
                Cells(new RepotManagement().PFForm6A("9385,9386", "2032"), "EmployeeCode", "EmployeeName", "PFGrossAmount", "PF_EmployeePFAmount", "PFEmployeerPFAmount", "PFEmployeerPensionFundAmount"));
        }

        static bool blnPFFormEmployeesPaid;

        /// <summary>The employees of the PF forms, paid for 30 days by the monthly run: 9385 (PF wages 12000) joined the PF
        /// on 10 July 2032 and is paid July 2032, March 2033 and April 2033; 9386 (PF wages held at 15000), in the PF since
        /// 2030, left it on 31 July 2032 and is paid July; 9387, not listed, joined and left in July and is paid July.</summary>
        static void PFFormEmployeesPaid()
        {
            if (blnPFFormEmployeesPaid) return;
            Execute("INSERT INTO PRoll_Month (PayrollMonthId, PayrollMonth, PayrollBeginDate, PayrollEndDate, SalaryCalendayDays, DailyHours, IsAttendanceLocked) VALUES (3304, '2033-04-01', '2033-04-01', '2033-04-30', 30, 8, 0)");
            AddEmployee(9385, 24000, "Male", false);
            AddEmployee(9386, 40000, "Female", false);
            AddEmployee(9387, 24000, "Male", false);
            Execute("UPDATE Employees SET PFNo='MH/9385', UANNo='UAN9385', FatherName='Father 9385', DateOfJoiningPF='2032-07-10' WHERE EmployeeId=9385");
            Execute("UPDATE Employees SET FatherName='Father 9386', HusbandName='Husband 9386', DateOfJoiningPF='2030-01-01', DateOfExitPF='2032-07-31', ReasonForLeaving='Retirement' WHERE EmployeeId=9386");
            Execute("UPDATE Employees SET DateOfJoiningPF='2032-07-01', DateOfExitPF='2032-07-31' WHERE EmployeeId=9387");
            foreach (string strPaid in new[] { "9385 2032-07", "9386 2032-07", "9387 2032-07", "9385 2033-03", "9385 2033-04" })
            {
                new OverrideManagement().AddOverridePayDays(int.Parse(strPaid.Substring(0, 4)), DateTime.Parse(strPaid.Substring(5) + "-01"), 30);
                Process(strPaid.Substring(0, 4), strPaid.Substring(5) + "-01", true);
            }
            blnPFFormEmployeesPaid = true;
        }

        /// <summary>The rows of a form's first table: the given columns joined by "|", dates as yyyy-MM-dd.</summary>
        static string Cells(DataSet objDataSet, params string[] arrColumns)
        {
            return string.Join(";", objDataSet.Tables[0].Rows.Cast<DataRow>().Select(r => string.Join("|", arrColumns.Select(c => r[c] is DateTime ? ((DateTime)r[c]).ToString("yyyy-MM-dd") : r[c] is decimal || r[c] is double ? Convert.ToDecimal(r[c]).ToString("0.##") : Convert.ToString(r[c])))));
        }

        [Fact]
        public void FormUCountsTheYearsWorkforceUnderTheCompanysResponsiblePersonAndManager()
        {
            AddEmployee(9383, 30000, "Female", false);
            Execute("update PRoll_MasterCompany set ResPersonEmail='hr@example.com', ManagerName='Ravi Menon', ManagerMobileNumber='9000094'");

            Payroll.FormURow objRow = new ReportControllerManagement().FormUReportDataTable("9383", "2032-04-01", "2033-03-01")[0];

            Assert.Equal("hr@example.com|Ravi Menon|9000094|0|1", string.Join("|", objRow.ResPersonEmail, objRow.ManagerName, objRow.ManagerMobileNumber, objRow.MenCount, objRow.FemaleCount));
        }

        [Fact]
        public void FormIListsOnlyTheDeductionsThatAreFines()
        {
            AddEmployee(4702, 30000, "Male", false);
            Execute("INSERT INTO PRoll_AdditionalDeductions (AdditionalDeductionId, AdditionalDeductionName, Description, IsFine, JVID) VALUES (4701, 'Late fine 4701', 'Fine', 1, 0)");
            Execute("INSERT INTO PRoll_AdditionalDeductions (AdditionalDeductionId, AdditionalDeductionName, Description, IsFine, JVID) VALUES (4702, 'Canteen 4702', 'Canteen', 0, 0)");
            Execute("INSERT INTO PRoll_ActualEmployeeAdditionalDeduction (AdditionalDeductionId, Amount, EmployeeId, SalaryMonthYear) VALUES (4701, 50, 4702, '2032-11-01')");
            Execute("INSERT INTO PRoll_ActualEmployeeAdditionalDeduction (AdditionalDeductionId, Amount, EmployeeId, SalaryMonthYear) VALUES (4702, 300, 4702, '2032-11-01')");

            var objFines = (Payroll.FormIFineDataTable)new ReportControllerManagement().FormIReport_Click("4702", "2032-11-01")[0];

            // One row, the fine of 50; the canteen deduction is no fine.
            Assert.Equal(new[] { "P4702|50|30000" }, objFines.Rows.Cast<Payroll.FormIFineRow>().Select(r => r.EmployeeCode + "|" + Convert.ToDecimal(r.FineAmount).ToString("0.##") + "|" + Convert.ToDecimal(r.GrossSalary).ToString("0.##")));
        }

        [Fact]
        public void AnEmployeesOtherIncomeOfTheYearIsSavedAndReadBackWithItsId()
        {
            var objManagement = new EmployeeProofofInvestmentManagement();
            objManagement.UpdateEmployeePOIOtherIncome(new EmployeePOIOtherIncome { EmployeeId = 9384, FinancialYear = 2032, OtherIncome1Name = "Interest", OtherIncome1 = 12000, IncomeFromHouseProperty = 0, InterestOnHousingLoan = 150000, Status = "Pending" });

            EmployeePOIOtherIncome objIncome = objManagement.GetEmployeePOIOtherIncomeDetails(9384, 2032);

            Assert.True(objIncome.OtherIncomeId > 0);
            Assert.Equal("Interest|12000|150000|Pending", string.Join("|", objIncome.OtherIncome1Name, objIncome.OtherIncome1.ToString("0"), objIncome.InterestOnHousingLoan.ToString("0"), objIncome.Status));
        }

        /// <summary>Employee 4411 declared a medical insurance premium (an exemption of every year) in 2031 and again in
        /// 2032: the proofs of 2032 show the 2032 declaration.</summary>
        [Fact]
        public void TheProofsOfAYearShowThatYearsDeclaration()
        {
            Execute("INSERT INTO PRoll_TDSExemption (TDSExemptionId, ExemptionName, ExemptionCategory, ExcelExemptionCategory, MaxExemptionLimit, SeprateExemptionLimit, EffectiveFinancialYear) VALUES (4411, '80D - Medical insurance premium', 'B. Section 80D', '80D_MED', 25000, 25000, 0)");
            var objManagement = new EmployeeProofofInvestmentManagement();
            objManagement.AddEmployeeTDSExemption(new EmployeeProofofInvestment { EmployeeId = 4411, FinancialYear = 2031, TDSExemptionId = 4411, DeclaredAmount = 18000, IsProofSubmitted = true, Remarks = "", Status = "Approved", Approved = "Yes" });
            objManagement.AddEmployeeTDSExemption(new EmployeeProofofInvestment { EmployeeId = 4411, FinancialYear = 2032, TDSExemptionId = 4411, DeclaredAmount = 24000, IsProofSubmitted = false, Remarks = "", Status = "Pending", Approved = "" });

            EmployeeProofofInvestment objProof = objManagement.GetEmployeeProofofInvestmentDetails(4411, 2032).Single(o => o.TDSExemptionId == 4411);

            Assert.Equal("2032|24000|False|Pending", string.Join("|", objProof.FinancialYear, objProof.DeclaredAmount.ToString("0"), objProof.IsProofSubmitted, objProof.Status));
        }

        static string Rows(string strSQL)
        {
            DataTable objDataTable = new SalaryHeadManagement().SmartOfficePayroll_FillDataTable(strSQL);
            return string.Join(";", objDataTable.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => v is DateTime ? ((DateTime)v).ToString("yyyy-MM") : Convert.ToString(v)))));
        }

        /// <summary>The company's tax months: "," has tax worked out in every month.</summary>
        static void TaxEveryMonth(Action objRun)
        {
            Execute("update PRoll_MasterCompany set TaxCalculationMonth=','");
            try { objRun(); }
            finally { Execute("update PRoll_MasterCompany set TaxCalculationMonth=''"); }
        }

        /// <summary>The header and footer rows of a customised payroll export: cells in their order, the employee and
        /// month filled in, and a ColumnSum cell asking for the sum of its column.</summary>
        [Fact]
        public void TheCustomisedExportHeaderFillsItsFieldsAndAsksForTheColumnSum()
        {
            AddEmployee(9388, 20000, "Male", false);
            foreach (string strCell in new[] { "header1|2|{PayrollMonth}", "header1|1|Salary register", "header2|1|{EmployeeName}", "Footer1|2|ColumnSum3", "Footer1|1|Total" })
            {
                string[] arrCell = strCell.Split('|');
                Execute("INSERT INTO PayrollCustomizeReport_Header (CustomizePayrollReportId, HeaderType, CellNumber, CellValue, CellHeight, CellMergeColumns, CellFontSize, CellTextAlign, bold, italic, color, background, fontName, hAlign, vAlign, IsShowBorder) VALUES (9388, '"
                    + arrCell[0] + "', " + arrCell[1] + ", '" + arrCell[2] + "', 20, 2, 11, 'left', 1, 0, 'black', 'white', 'Calibri', 'left', 'center', 1)");
            }

            KendoExcelExportModel objModel = new RepotManagement().GetKendoExcelHeaderList(9388, "2032-05-01", "P9388", "0", "0");

            Func<List<KendoExcelHeader>, IEnumerable<string>> Cells = lst => lst.Select(h => string.Join("|", h.objKendoExcelCellList.Select(c => c.value)));
            Assert.Equal(new[] { "Employee 9388", "Salary register|May-2032" }, Cells(objModel.objKendoExcelHeader));
            Assert.Equal(new[] { "Total|ColumnSum3" }, Cells(objModel.objKendoExcelFooter));
            KnedoColumnSum objSum = Assert.Single(objModel.objKnedoColumnSumList);
            Assert.Equal("ColumnSum3|3", objSum.ColumnSumName + "|" + objSum.CellNumber);
        }

        /// <summary>The DA slab master: a slab added, then edited, reads back as last saved.</summary>
        [Fact]
        public void ADASlabIsAddedEditedAndReadBack()
        {
            var objManagement = new ManufacturingManagement();
            Assert.Equal("DA Slabs Rate Added Successfully.", objManagement.AddorEditDASlabsRates(new Hashtable { { "DASlabRateId", 0 }, { "BasicStart", 0 }, { "BasicEnd", 9386 }, { "BasicMultiplication", 1.5 }, { "PayrollMonth", "2031-09-01" } }, ""));
            int intId = Convert.ToInt32(objManagement.LoadDataGridDASlabsRates().Select("BasicEnd=9386")[0]["DASlabRateId"]);

            Assert.Equal("DA Slabs Rate Updated Successfully.", objManagement.AddorEditDASlabsRates(new Hashtable { { "DASlabRateId", intId }, { "BasicStart", 9387 }, { "BasicEnd", 19386 }, { "BasicMultiplication", 2.25 }, { "PayrollMonth", "2031-10-01" } }, "DASlabRateId=" + intId));

            DASlabsRates objSlab = objManagement.GetDASlabRatesDetails(intId);
            Assert.Equal(intId + "|9387|19386|2.25|2031-10-01", objSlab.DASlabRateId + "|" + objSlab.BasicStart.ToString("0.##") + "|" + objSlab.BasicEnd.ToString("0.##") + "|" + objSlab.BasicMultiplication.ToString("0.##") + "|" + objSlab.PayrollMonth.ToString("yyyy-MM-dd"));
        }

        static bool blnFormMonthsMade;

        /// <summary>Stored results for the ESI and PT forms: 9396 (PC, 12000) paid in April, September, October (27 days)
        /// and March of 2032-33; 9397 (PC, Female 20000), 9395 (Capped Co) and 9394 (PC, not listed) paid in October.</summary>
        static void FormMonths()
        {
            if (blnFormMonthsMade) return;
            AddEmployee(9394, 15000, "Male", true); AddEmployee(9395, 15000, "Male", true, 9302); AddEmployee(9396, 12000, "Male", true); AddEmployee(9397, 20000, "Female", true);
            Execute("UPDATE Employees SET ESINo='IP9396' WHERE EmployeeId=9396");
            foreach (int intEmployeeId in new[] { 9394, 9395, 9396, 9397 })
                new OverrideManagement().AddOverridePayDays(intEmployeeId, new DateTime(2032, 10, 1), intEmployeeId == 9396 ? 27 : 30);
            Process("9394,9395,9396,9397", "2032-10-01", true);
            foreach (string strMonth in new[] { "2032-04-01", "2032-09-01", "2033-03-01" })
            {
                new OverrideManagement().AddOverridePayDays(9396, DateTime.Parse(strMonth), 30);
                Process("9396", strMonth, true);
            }
            blnFormMonthsMade = true;
        }

        [Fact]
        public void ESIForm6GivesEachListedEmployeesDaysWagesAndContributionsOfTheHalfYear()
        {
            FormMonths();
            var objRepotManagement = new RepotManagement();
            string[] arrColumns = { "EmployeeCode", "EmployeeName", "ESINo", "PayDays", "ESIGrossAmount", "EmployeeESIContri", "EmployerESIContri" };

            // April to September: 9396's two months of 12000 (ESI 0.75% rounded up, 3.25% as it is).
            Assert.Equal("P9396|Employee 9396|IP9396|60|24000|180|780", Cells(objRepotManagement.ESIForm6("9395,9396,9397", 1, 2032), arrColumns));
            // October to March: October's 27 of 30 days (10960) and March's 12000 for 9396; 9394 is not listed.
            Assert.Equal("P9395|Employee 9395||30|15000|113|487.5;P9396|Employee 9396|IP9396|57|22960|173|746.2;P9397|Employee 9397||30|20000|150|650",
                Cells(objRepotManagement.ESIForm6("9395,9396,9397", 2, 2032), arrColumns));
        }

        [Fact]
        public void TheYearlyESIReportHasEachMonthFromAprilToMarch()
        {
            AddEmployee(4701, 12000, "Male", true);
            foreach (string strMonth in new[] { "2032-10-01", "2033-03-01" })
            {
                new OverrideManagement().AddOverridePayDays(4701, DateTime.Parse(strMonth), 30);
                Process("4701", strMonth, true);
            }

            DataRow objRow = new ReportControllerManagement().ESIYearlyReport_Click(new RepotManagement().ESIYearlyReport("4701", "2032"), "2032")[0].Rows[0];

            // October and March, 12000 each for 30 of 30 days; the months not paid stay empty.
            Assert.Equal("|12000|12000", string.Join("|", new[] { "Sep", "Oct", "Mar" }.Select(m => objRow[m + "ESIGross"] == DBNull.Value ? "" : Convert.ToDecimal(objRow[m + "ESIGross"]).ToString("0.##"))));
        }

        /// <summary>The yearly ESI report's rows take the year up to its last day, 31 March.</summary>
        [Fact]
        public void TheYearlyESIReportTakesTheYearUpToTheThirtyFirstOfMarch()
        {
            AddEmployee(5293, 12000, "Male", true);
            Execute("INSERT INTO PRoll_ActualEmployeePF_ESI_PT_Deductions (EmployeeId, SalaryMonthYear, ESIGrossAmount, EmployeeESIAmount, EmployerESIAmount) VALUES (5293, '2033-03-31', 12000, 90, 390)");

            DataTable dtESI = new RepotManagement().ESIYearlyReport("5293", "2032").Tables[0];

            Assert.Equal("2033-03-31|12000", string.Join(";", dtESI.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["SalaryMonthYear"]).ToString("yyyy-MM-dd") + "|" + Convert.ToDecimal(r["ESIGrossAmount"]).ToString("0"))));
        }

        [Fact]
        public void PTForm5AGivesTheCompanysListedEmployeesOfTheMonth()
        {
            FormMonths();

            // 9395 is of another company, 9394 not listed; 9396's other months are left out.
            Assert.Equal("P9396|2032-10-01|10960|200;P9397|2032-10-01|20000|0",
                Cells(new RepotManagement().PTForm5A("9395,9396,9397", "2032-10-01", 9301), "EmployeeCode", "SalaryMonthYear", "PTGrossAmount", "PTAmount"));
        }

        /// <summary>A half-yearly PT group: March's PT is rated on the gross of October to February with March's.</summary>
        [Fact]
        public void HalfYearlyPTOfMarchIsRatedOnTheGrossOfTheHalfYear()
        {
            Execute("INSERT INTO PRoll_PTGroup (PTGroupId, ReturnPeriod, PTGroupName, CertificateNo, StateId) VALUES (4800, 'Half Yearly', 'Chennai', 'PTEC-4800', 9301)");
            Execute("INSERT INTO PRoll_PTGroupRate (PTGroupId, EffectiveFrom, Gender, MiniumSlab, MaxiumSlab, PTRate) VALUES (4800, '2000-01-01', 'Male', 0, 75000, 0)");
            Execute("INSERT INTO PRoll_PTGroupRate (PTGroupId, EffectiveFrom, Gender, MiniumSlab, MaxiumSlab, PTRate) VALUES (4800, '2000-01-01', 'Male', 75001, 99999999, 1250)");
            for (DateTime dtMonth = new DateTime(2032, 10, 1); dtMonth <= new DateTime(2033, 2, 1); dtMonth = dtMonth.AddMonths(1))
                Execute("INSERT INTO PRoll_ActualEmployeePF_ESI_PT_Deductions (EmployeeId, SalaryMonthYear, PTGrossAmount) VALUES (4800, '" + dtMonth.ToString("yyyy-MM-dd") + "', 20000)");
            var objHeads = new DataTable();
            objHeads.Columns.Add("SalaryHeadId", typeof(int));
            objHeads.Columns.Add("SalaryHeadAmount", typeof(decimal));
            objHeads.Columns.Add("IsPTDependOn", typeof(int));
            objHeads.Rows.Add(9301, 20000, 1);

            // October to February 100000 and March 20000: 120000 of the half year.
            Assert.Equal(1250m, new RepotManagement().CalculatePT("2033-03-01", "4800", objHeads, false, 4800, "Male"));
        }

        [Fact]
        public void PTForm5GivesTheCompanysTotalsForEachMonthOfTheFinancialYear()
        {
            FormMonths();

            // April 2032 to March 2033 of 9396 and 9397 (PC); 9395 is of another company, 9394 not listed.
            Assert.Equal("2032-04-01|1|12000|200;2032-09-01|1|12000|200;2032-10-01|2|30960|200;2033-03-01|1|12000|200",
                Cells(new RepotManagement().PTForm5("9395,9396,9397", 2032, 9301), "SalaryMonthYear", "TotalEmployeeCount", "TotalPTGross", "TotalPT"));
        }
    }
}
