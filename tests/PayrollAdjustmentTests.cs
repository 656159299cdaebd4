using System;
using System.Data;
using System.Linq;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using Xunit;
using static Tests.PayrollTests;

namespace Tests
{
    /// <summary>
    /// Pay adjustments the monthly run picks up: arrears after a back-dated increment and the reversal of an absent day
    /// (the run's arrear step pays them as head 15), incentives, loan instalments and additional earnings and
    /// deductions. Masters come from PayrollTests (heads 9301-9304: Basic half the gross, HRA 40% of Basic, Conveyance
    /// 1600, Special the rest) and PayrollStatutoryTests (months to March 2033). Structure 9401 holds the same heads
    /// plus head 15, the arrear head. Employees here are numbered 9401 and up.
    /// </summary>
    public class PayrollAdjustmentTests
    {
        public PayrollAdjustmentTests()
        {
            new PayrollStatutoryTests();
            TestDatabase.EnsureMasters(typeof(PayrollAdjustmentTests), () =>
            {
                Head(15, "Arrear", 15);
                Execute("INSERT INTO PRoll_SalaryStructure (SalaryStructureId, SalaryStructureName, IsSalaryRateDefinedOnGross, IsActualDaysPerMonth, IsOnlyWorkingDays, IsFixed30DaysInMonth, IsEditableDaysInMonth, SalaryCalendarDays, IsMidOfMonth, FormulaId, SalaryCalendarFormulaId) VALUES (9401, 'Staff with arrears', 1, 0, 0, 0, 0, 30, 0, 0, 0)");
                StructureHead(9301, "PayDays", "Formula", 9301, 0, 1, 9401);
                StructureHead(9302, "PayDays", "Formula", 9302, 0, 0, 9401);
                StructureHead(9303, "Fixed", "LumpSum", 0, 1600, 0, 9401);
                StructureHead(9304, "PayDays", "Formula", 9304, 0, 0, 9401);
                StructureHead(15, "Fixed", "LumpSum", 0, 0, 0, 9401);
                Execute("INSERT INTO PRoll_AdditionalEarning (AdditionalEarningId, AdditionalEarningName, IsTaxable, IsPaidInSalary, IsPFDependOn, PFPercentage, IsESICDependOn, IsPTDependOn) VALUES (9401, 'Bonus 9401', 1, 1, 0, 0, 0, 0)");
                Execute("INSERT INTO PRoll_Incentive (IncentiveId, IncentiveName, IsPFDependOn, PFPercentage, IsESICDependOn, ESICPercentage, IsPTDependOn, IsVolPFDependOn, IsTaxable) VALUES (9402, 'Retention 9402', 0, 0, 0, 0, 0, 0, 1)");
                Execute("INSERT INTO PRoll_Loan (LoanId, LoanName, Description) VALUES (9402, 'Vehicle 9402', 'Vehicle')");
                Execute("INSERT INTO PRoll_AdditionalDeductions (AdditionalDeductionId, AdditionalDeductionName, Description, IsFine, JVID) VALUES (9401, 'Canteen 9401', 'Canteen', 0, 0)");
            });
        }

        [Fact]
        public void AnArrearMonthPaysABackDatedIncrementForTheMonthsAlreadyPaid()
        {
            // Paid 20000 in April (30 days) and May (27 days).
            AddArrearEmployee(9401, 20000);
            new OverrideManagement().AddOverridePayDays(9401, new DateTime(2032, 4, 1), 30);
            new OverrideManagement().AddOverridePayDays(9401, new DateTime(2032, 5, 1), 27);
            Process("9401", "2032-04-01", true);
            Process("9401", "2032-05-01", true);

            // In June the gross goes to 22000 from April: the increment is recorded, the new gross applies from June
            // and April and May are paid as June's arrear at June's rates.
            new EmployeeIncrementManagement().AddEmployeeIncrement(new EmployeeIncrement { EmployeeId = 9401, SalaryHeadId = 9301, EffectiveFrom = new DateTime(2032, 4, 1), IncrementByAmount = 2000, OldGross = 20000, OldCTC = 240000, NewGross = 22000, NewCTC = 264000 });
            new EmployeesGrossCTCManagement().AddEmployeesGrossCTC(new EmployeeGrossCTC { EmployeeId = 9401, EffectiveFrom = new DateTime(2032, 6, 1), GrossSalary = 22000, CTC = 264000 });
            Arrear(9401, 9401, "2032-04-01", "2032-05-01", "2032-06-01", false, 0, "2032-06-01");
            new OverrideManagement().AddOverridePayDays(9401, new DateTime(2032, 6, 1), 30);
            Process("9401", "2032-06-01", true);

            // Basic 11000, HRA 4400, Special 5000 against 10000, 4000, 4400: April 1000 + 400 + 600; May the same for 27
            // of 30 days: 900 + 360 + 540. 3800 in all, PF 12% on the Basic part (1900); PT 200 on the gross with the arrear.
            Assert.Equal("3800|11000|4400|1600|5000", Heads("PRoll_EmployeeActualEarningSalaryHeads", 9401, "2032-06-01"));
            Assert.Equal("1900|228", Value("select ArrearPFGrossAmount, SupplementaryEmployeePFAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=9401 and SalaryMonthYear='2032-06-01'"));
            Assert.Equal("25800|1748|24052", Value("select GrossTotal, TotalDeduction, NetEarning from PRoll_EmployeeNetEarnings where EmployeeId=9401 and PayrollMonth='2032-06-01'"));
            Assert.Equal(new[] { "2032-04|Basic|1000", "2032-04|HRA|400", "2032-04|Special|600", "2032-05|Basic|900", "2032-05|HRA|360", "2032-05|Special|540" }, Breakup(9401, "2032-06-01"));
        }

        [Fact]
        public void AnAbsentDayReversedLaterIsPaidAtTheRateOfTheMonthItWasLost()
        {
            // Absent on 10 May 2032 by the punches: 29 of 30 days paid.
            AddArrearEmployee(9402, 19600);
            PunchMonth(9402, "2032-05", 10);
            Process("9402", "2032-05-01", true);
            Assert.Equal("29|1", Value("select SalaryPayDays, AbsentDays from PRoll_EmployeeActualPresentDays where EmployeeId=9402 and SalaryMonthYear='2032-05-01'"));

            // The day is reversed in June: one day at May's rates (Basic 9800, HRA 3920, Special 4280: 18000 / 30).
            Arrear(9402, 9402, "2032-05-01", "2032-05-01", "2032-05-01", true, 1, "2032-06-01");
            new OverrideManagement().AddOverridePayDays(9402, new DateTime(2032, 6, 1), 30);
            Process("9402", "2032-06-01", true);

            Assert.Equal("600", Value("select SalaryHeadAmount from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=9402 and SalaryMonthYear='2032-06-01' and SalaryHeadId=15"));
            Assert.Equal(new[] { "2032-05|Basic|326.67", "2032-05|HRA|130.67", "2032-05|Special|142.67" }, Breakup(9402, "2032-05-01"));
        }

        [Fact]
        public void AnIncentiveOfTheMonthCountsForPFAndPT()
        {
            new IncentiveManagement().AddIncentive(new Incentive { IncentiveName = "Sales 9403", IsPFDependOn = true, PFPercentage = 100, IsPTDependOn = true, IsTaxable = true, Description = "Sales" });
            int intIncentiveId = new IncentiveManagement().GetIncentives().Single(i => i.IncentiveName == "Sales 9403").IncentiveId;
            AddEmployee(9403, 20000, "Male", false);
            new EmployeeIncentiveManagement().AddEmployeeIncentives(new EmployeeIncentive { EmployeeIds = "9403", IncentiveId = (short)intIncentiveId, PayFromMonth = new DateTime(2032, 5, 1), PayToMonth = new DateTime(2032, 5, 1), IssueDate = new DateTime(2032, 5, 20), Amount = 3000 });
            new OverrideManagement().AddOverridePayDays(9403, new DateTime(2032, 5, 1), 30);

            Process("9403", "2032-05-01", true);

            Assert.Equal("3000", Value("select Amount from PRoll_ActualEmployeeIncentive where EmployeeId=9403 and SalaryMonthYear='2032-05-01'"));
            // Basic 10000 and the incentive: PF 12% of 13000.
            Assert.Equal("13000|1560|23000", Value("select PFGrossAmount, PF_EmployeePFAmount, PTGrossAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=9403 and SalaryMonthYear='2032-05-01'"));
        }

        [Fact]
        public void TheMonthsLoanInstalmentIsRecoveredFromThePay()
        {
            new LoanManagement().AddLoan(new Loan { LoanName = "Housing 9404", Description = "Housing" });
            int intLoanId = new LoanManagement().GetLoans().Single(l => l.LoanName == "Housing 9404").LoanId;
            AddEmployee(9404, 20000, "Male", false);
            Loan(9404, intLoanId, 1500, "2032-05-01", "2032-06-01");
            new OverrideManagement().AddOverridePayDays(9404, new DateTime(2032, 5, 1), 30);

            Process("9404", "2032-05-01", true);

            Assert.Equal("1500", Value("select AmountRecovered from PRoll_ActualEmployeeLoanPaymentDetails where EmployeeId=9404 and RecoverMontYear='2032-05-01'"));
            // PF 1200, PT 200 and the instalment.
            Assert.Equal("20000|2900|17100", Value("select GrossTotal, TotalDeduction, NetEarning from PRoll_EmployeeNetEarnings where EmployeeId=9404 and PayrollMonth='2032-05-01'"));
            Assert.Equal("1|0", Value("select (select IsRecovered from PRoll_EmployeeLoanPaymentDetails where EmployeeId=9404 and LoanRecoverMontYear='2032-05-01'), (select IsRecovered from PRoll_EmployeeLoanPaymentDetails where EmployeeId=9404 and LoanRecoverMontYear='2032-06-01')"));
        }

        [Fact]
        public void AnAdditionalEarningAndDeductionGoIntoTheMonthsPay()
        {
            AddEmployee(9405, 20000, "Male", false);
            new EmployeeAdditionalEarningManagement().AddEmployeeAdditionalEarnings(new EmployeeAdditionalEarning { EmployeeIds = "9405", AdditionalEarningId = 9401, PayMonth = new DateTime(2032, 5, 1), Amount = 2500, FromMonth = new DateTime(2032, 5, 1), ToMonth = new DateTime(2032, 5, 1) });
            new EmployeeAdditionalDeductionManagement().AddEmployeeAdditionalDeductions(new EmployeeAdditionalDeduction { EmployeeIds = "9405", AdditionalDeductionId = 9401, PayMonth = new DateTime(2032, 5, 1), Amount = 700, FromMonth = new DateTime(2032, 5, 1), ToMonth = new DateTime(2032, 5, 1) });
            new OverrideManagement().AddOverridePayDays(9405, new DateTime(2032, 5, 1), 30);

            Process("9405", "2032-05-01", true);

            Assert.Equal("2500|700", Value("select (select Amount from PRoll_ActualEmployeeAdditionalEarning where EmployeeId=9405), (select Amount from PRoll_ActualEmployeeAdditionalDeduction where EmployeeId=9405)"));
            // PF 1200, PT 200 and the deduction.
            Assert.Equal("22500|2100|20400", Value("select GrossTotal, TotalDeduction, NetEarning from PRoll_EmployeeNetEarnings where EmployeeId=9405 and PayrollMonth='2032-05-01'"));
        }

        /// <summary>May paid at 20000 for 27 of 30 days, June's gross 22000; June pays an arrear for May at June's rates
        /// (Basic 11000, HRA 4400, Special 5000). On pay days the arrear is the new rate for the days earned less what was
        /// paid; on days it is the new rate for the arrear days, nothing taken off; a partial month pays the new rate for
        /// the partial days; a structure without the arrear head pays none.</summary>
        [Theory]
        [InlineData(9411, 9401, false, 0, 0, 1800)]   // (20400 / 30 x 27) - 18360
        [InlineData(9412, 9401, true, 3, 0, 2040)]    // 20400 / 30 x 3
        [InlineData(9413, 9401, false, 0, 2, 1360)]   // 20400 / 30 x 2
        [InlineData(9414, 9301, false, 0, 0, 0)]      // structure 9301 has no head 15
        public void ArrearsFollowTheirKind(int intEmployeeId, int intStructureId, bool blnOnDays, int intPayDays, int intPartialDays, int intExpected)
        {
            AddEmployee(intEmployeeId, 20000, "Male", false);
            Execute("UPDATE Employees SET SalaryStructureId=" + intStructureId + " WHERE EmployeeId=" + intEmployeeId);
            new OverrideManagement().AddOverridePayDays(intEmployeeId, new DateTime(2032, 5, 1), 27);
            Process(intEmployeeId.ToString(), "2032-05-01", true);
            new EmployeesGrossCTCManagement().AddEmployeesGrossCTC(new EmployeeGrossCTC { EmployeeId = intEmployeeId, EffectiveFrom = new DateTime(2032, 6, 1), GrossSalary = 22000, CTC = 264000 });
            Arrear(intEmployeeId, intEmployeeId, "2032-05-01", "2032-05-01", "2032-06-01", blnOnDays, intPayDays, "2032-06-01", intPartialDays > 0 ? "2032-05-01" : null, intPartialDays);
            new OverrideManagement().AddOverridePayDays(intEmployeeId, new DateTime(2032, 6, 1), 30);

            Process(intEmployeeId.ToString(), "2032-06-01", true);

            Assert.Equal(intExpected.ToString(), Value("select ifnull(sum(SalaryHeadAmount),0) from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + intEmployeeId + " and SalaryMonthYear='2032-06-01' and SalaryHeadId=15"));
        }

        /// <summary>An incentive is paid in each month from its first to its last pay month; a loan instalment is
        /// recovered in its own month only; running a month again posts them once.</summary>
        [Theory]
        [InlineData(9421, "2032-06-01", "1000|0")]
        [InlineData(9422, "2032-07-01", "1000|500")]
        [InlineData(9423, "2032-08-01", "0|0")]
        public void IncentivesAndInstalmentsAreThoseOfTheMonth(int intEmployeeId, string strMonth, string strExpected)
        {
            AddEmployee(intEmployeeId, 20000, "Male", false);
            new EmployeeIncentiveManagement().AddEmployeeIncentives(new EmployeeIncentive { EmployeeIds = intEmployeeId.ToString(), IncentiveId = 9402, PayFromMonth = new DateTime(2032, 5, 1), PayToMonth = new DateTime(2032, 7, 1), IssueDate = new DateTime(2032, 4, 20), Amount = 1000 });
            Loan(intEmployeeId, 9402, 500, "2032-05-01", "2032-07-01");
            new OverrideManagement().AddOverridePayDays(intEmployeeId, DateTime.Parse(strMonth), 30);

            Process(intEmployeeId.ToString(), strMonth, true);
            Process(intEmployeeId.ToString(), strMonth, true);

            Assert.Equal(strExpected, Value("select (select ifnull(sum(Amount),0) from PRoll_ActualEmployeeIncentive where EmployeeId=" + intEmployeeId + "), (select ifnull(sum(AmountRecovered),0) from PRoll_ActualEmployeeLoanPaymentDetails where EmployeeId=" + intEmployeeId + ")"));
        }

        /// <summary>The settlement run pays, once, the run's month to those resigned whose salary was held in the month three
        /// months back: run on the 15th, with February as the held month, and with February as the look-back's last month.
        /// Each has left by the end of the look-back and had the run's month processed before resigning.</summary>
        [Theory]
        [InlineData(9431, 15, "2032-08-20", "2032-05-20", "2032-07-31")]
        [InlineData(9432, 1, "2032-05-20", "2032-02-15", "2032-04-30")]
        [InlineData(9433, 1, "2033-03-10", "2032-12-10", "2033-02-28")]
        public void FinalSettlementPaysTheMonthOfTheRunOnce(int intEmployeeId, int intRunOn, string strExecution, string strHoldFrom, string strDOR)
        {
            string strMonth = strExecution.Substring(0, 8) + "01";
            AddEmployee(intEmployeeId, 20000, "Male", false);
            Process(intEmployeeId.ToString(), strMonth, true);
            Execute("UPDATE Employees SET DOR='" + strDOR + "', Status='Resigned', SalaryHoldFrom='" + strHoldFrom + "' WHERE EmployeeId=" + intEmployeeId);
            Execute("UPDATE PRoll_MasterCompany SET FinalSettlementRunOn=" + intRunOn);

            new RecalculatePayrollManagement().RecalculateFullandFinalSettlement(strExecution);
            new RecalculatePayrollManagement().RecalculateFullandFinalSettlement(strExecution);

            Assert.Equal("1|1", Value("select IsFinalSettlementDone, (select count(*) from PRoll_ActualEmployeeAdditionalEarning where EmployeeId=" + intEmployeeId + " and SalaryMonthYear like '" + strMonth + "%') from Employees where EmployeeId=" + intEmployeeId));
        }

        /// <summary>An employee of structure 9401 (the heads of 9301 and the arrear head).</summary>
        static void AddArrearEmployee(int intEmployeeId, int intGross)
        {
            AddEmployee(intEmployeeId, intGross, "Male", false);
            Execute("UPDATE Employees SET SalaryStructureId=9401 WHERE EmployeeId=" + intEmployeeId);
        }

        /// <summary>The arrear set-up: months From..To paid in PayrollMonth at the rates of RefMonth for Basic, HRA and
        /// Special, or, on days, the RefMonth rate for the given days.</summary>
        static void Arrear(int intArrearId, int intEmployeeId, string strFrom, string strTo, string strRefMonth, bool blnOnDays, int intPayDays, string strPayrollMonth, string strPartialMonth = null, int intPartialDays = 0)
        {
            Execute("INSERT INTO PRoll_Arrear (ArrearId, ArrearFromDate, ArrearToDate, ArrearRefMonth, SalaryHeadIds, IsOnDays, IsPFDependOn, IsVolPFDependOn, IsESICDependOn, IsPTDependOn) VALUES (" + intArrearId + ", '" + strFrom + "', '" + strTo + "', '" + strRefMonth + "', '9301,9302,9304,', " + (blnOnDays ? 1 : 0) + ", 1, 0, 1, 1)");
            Execute("INSERT INTO proll_EmployeeArrear (ArrearId, EmployeeId, PayrollMonth, ArrearPayDays, ArrearPartialMonth, ArrearPartialDays) VALUES (" + intArrearId + ", " + intEmployeeId + ", '" + strPayrollMonth + "', " + intPayDays + ", " + (strPartialMonth == null ? "NULL" : "'" + strPartialMonth + "'") + ", " + intPartialDays + ")");
        }

        /// <summary>An employee loan recovered in one instalment of the given amount in each of the months.</summary>
        static void Loan(int intEmployeeId, int intLoanId, int intInstalment, params string[] arrMonths)
        {
            Execute("INSERT INTO PRoll_EmployeeLoan (EmployeeId, LoanId, LoanIssueDate, LoanAmount, InterestRate, IsRecoverable, NoOfInstallement, LumpSumAmount, LoanAccountNo, Remarks) VALUES (" + intEmployeeId + ", " + intLoanId + ", '2032-04-15', " + (intInstalment * arrMonths.Length) + ", 0, 1, " + arrMonths.Length + ", " + intInstalment + ", 'L" + intEmployeeId + "', '')");
            foreach (string strMonth in arrMonths)
                Execute("INSERT INTO PRoll_EmployeeLoanPaymentDetails (EmployeeLoanId, EmployeeId, LoanId, LoanRecoverMontYear, LoanAmountToRecover, IsRecovered) VALUES ((select max(EmployeeLoanId) from PRoll_EmployeeLoan), " + intEmployeeId + ", " + intLoanId + ", '" + strMonth + "', " + intInstalment + ", 0)");
        }

        /// <summary>The arrear breakup screen's rows of one employee: earned month, head, arrear.</summary>
        static string[] Breakup(int intEmployeeId, string strRefMonth)
        {
            return new EmployeeLOPArrearBreakupManagement().GetEmployeesArrearBreakupsDataTable(strRefMonth).Rows.Cast<DataRow>()
                .Where(r => Convert.ToInt32(r["EmployeeId"]) == intEmployeeId)
                .Select(r => Convert.ToDateTime(r["ArrearEarnedMonth"]).ToString("yyyy-MM") + "|" + r["SalaryHeadName"] + "|" + Convert.ToDecimal(r["ArrearAmount"]).ToString("0.##"))
                .OrderBy(s => s).ToArray();
        }
    }
}
