using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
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
    /// plus head 15, the arrear head. Employees here are numbered 9401 and up. The tests numbered 63xx take the tax run
    /// over an FBP head's limit, and the employee and payroll masters beside the run: visas, passports, KYC documents,
    /// asset types, employee documents, payslip switches, the audit log, exemption caps, rating scales, expense policies.
    /// </summary>
    public class PayrollAdjustmentTests
    {
        public PayrollAdjustmentTests()
        {
            new PayrollStatutoryTests();
            TestDatabase.EnsureMasters(typeof(PayrollAdjustmentTests), () =>
            {
                Head(15, "Arrear", 15);
                StaffStructure(9401, "Staff with arrears");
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

        /// <summary>The increments list of a financial year holds an increment effective within that year.</summary>
        [Fact]
        public void TheIncrementsOfAFinancialYearAreListed()
        {
            AddEmployee(4302, 20000, "Male", false);
            new EmployeeIncrementManagement().AddEmployeeIncrement(new EmployeeIncrement { EmployeeId = 4302, SalaryHeadId = 9301, EffectiveFrom = new DateTime(2032, 6, 1), IncrementByAmount = 1500, OldGross = 20000, OldCTC = 240000, NewGross = 21500, NewCTC = 258000 });

            DataTable objIncrements = new EmployeeIncrementManagement().GetEmployeeIncrementsDataTable("2032");
            Assert.Equal(new[] { "P4302|1500" }, objIncrements.Rows.Cast<DataRow>().Where(r => Convert.ToString(r["EmployeeCode"]) == "P4302").Select(r => r["EmployeeCode"] + "|" + Convert.ToDecimal(r["IncrementByAmount"]).ToString("0")));
        }

        [Fact]
        public void AnIncrementRecordedAgainForTheSameDateReplacesTheFirst()
        {
            // An increment of employee 4501 from June 2032 is recorded, then recorded again with the corrected gross.
            var objManagement = new EmployeesGrossCTCManagement();
            objManagement.AddEmployeesIncrement(new EmployeeGrossCTC { EmployeeId = 4501, EffectiveFrom = new DateTime(2032, 6, 1), GrossSalary = 22000, CTC = 264000 });
            objManagement.AddEmployeesIncrement(new EmployeeGrossCTC { EmployeeId = 4501, EffectiveFrom = new DateTime(2032, 6, 1), GrossSalary = 23000, CTC = 276000 });
            Assert.Equal("1|23000|276000", Value("select count(*), max(GrossSalary), max(CTC) from EmployeesGrossCTC where EmployeeId=4501"));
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

        /// <summary>A deduction worked out by a formula from May with no end month is taken for May alone when May is paid:
        /// 1% of the gross of 20000.</summary>
        [Fact]
        public void AFormulaDeductionWithNoEndMonthRunsToTheMonthPaid()
        {
            AddEmployee(5291, 20000, "Male", false);
            Execute("INSERT INTO PRoll_Formula (FormulaId, FormulaName, Expression, Component) VALUES (5291, 'One percent of gross', '{Gross Salary}*0.01', '{Gross Salary}$')");
            Execute("INSERT INTO PRoll_EmployeeAdditionalDeductions (EmployeeId, AdditionalDeductionId, PayMonth, Amount, FormulaId, FromMonth, ToMonth) VALUES (5291, 9401, '2032-05-01', 0, 5291, '2032-05-01', NULL)");
            new OverrideManagement().AddOverridePayDays(5291, new DateTime(2032, 5, 1), 30);

            Process("5291", "2032-05-01", true);

            Assert.Equal("200", Value("select Amount from PRoll_ActualEmployeeAdditionalDeduction where EmployeeId=5291"));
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

        /// <summary>A fuel allowance of 5000 a month paid as an FBP head, exempt up to 2000 a month (its tax reference is not
        /// taxable): the tax run of April counts the 3000 a month above the limit as income, earned and projected.</summary>
        [Fact]
        public void TheTaxRunCountsAnFBPHeadAboveItsLimit()
        {
            Head(6301, "Fuel 6301", 5);
            Execute("UPDATE PRoll_SalaryHeads SET IsFBP=1 WHERE SalaryHeadId=6301");
            Execute("INSERT INTO PRoll_TDSRef (TDSRefId, TDSRef, IsTaxable, IsDisplayInForm16Gross, IsDisplayInFormSec10Exemption) VALUES (6301, 'Fuel reimbursement', 0, 1, 1)");
            StaffStructure(6301, "Staff with fuel");
            StructureHead(6301, "Fixed", "LumpSum", 0, 5000, 0, 6301);
            Execute("UPDATE PRoll_SalaryStructureHeads SET TDSExemptionReferenceId=16 WHERE SalaryStructureId=6301");
            Execute("UPDATE PRoll_SalaryStructureHeads SET TDSExemptionReferenceId=6301, NonTaxableUpperLimit=2000 WHERE SalaryStructureId=6301 AND SalaryHeadId=6301");
            AddEmployee(6301, 20000, "Male", false);
            Execute("UPDATE Employees SET SalaryStructureId=6301 WHERE EmployeeId=6301");
            new OverrideManagement().AddOverridePayDays(6301, new DateTime(2032, 4, 1), 30);

            Execute("update PRoll_MasterCompany set TaxCalculationMonth=','");
            try { Process("6301", "2032-04-01", true); }
            finally { Execute("update PRoll_MasterCompany set TaxCalculationMonth=''"); }

            Assert.Equal("5000", Value("select FBPAmount from PRoll_EmployeeEarnedFBPMonthWise where EmployeeId=6301"));
            // The gross of 20000 for the year (April earned, eleven months projected) less PT 2400 and the standard deduction
            // 50000, and the fuel allowance above its limit, earned in April and projected for eleven months:
            // 240000 - 2400 - 50000 + 12 x 3000.
            Assert.Equal("223600|0|0", Value("select TaxableAmount, RebateAmount, TotalTaxDeducted from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=6301"));
        }

        /// <summary>The visa, passport, KYC and asset-type masters: a row added, changed where the master has an update,
        /// read back and deleted.</summary>
        [Theory]
        [InlineData("Visa", "Japan|Work|V6302|2034-03-31")]
        [InlineData("Passport", "P6303|Mumbai|2040-01-09")]
        [InlineData("KYC", "2|ABCDE6304F")]
        [InlineData("AssetType", "3|Laptop 6305|Returned on leaving")]
        public void AMasterRowIsAddedChangedReadBackAndDeleted(string strMaster, string strExpected)
        {
            Func<int> Add; Action<int> Change = id => { }; Func<int, string> Read; Action<int> Delete;
            switch (strMaster)
            {
                case "Visa":
                    var objVisa = new EmployeeVisaManagement();
                    Add = () =>
                    {
                        objVisa.AddEmployeeVisa(new EmployeeVisa { EmployeeId = 6302, Name = "Employee 6302", Country = "Japan", IssueDate = new DateTime(2032, 4, 1), ValidTill = new DateTime(2033, 3, 31), VisaType = "Business", VisaNumber = "V6302", VisaCopy = "v6302.pdf" });
                        var dtVisas = new DataTable();
                        objVisa.GetEmployeeVisaDetails(ref dtVisas, 6302);
                        return Convert.ToInt32(dtVisas.Rows.Cast<DataRow>().Single()["EmployeeVisaId"]);
                    };
                    Change = id => { var o = objVisa.GetEmployeeVisaDetailsById(id, 6302); o.VisaType = "Work"; o.ValidTill = new DateTime(2034, 3, 31); objVisa.UpdateEmployeeVisa(o); };
                    Read = id => { var o = objVisa.GetEmployeeVisaDetailsById(id, 6302); return o.EmployeeVisaId == 0 ? "" : o.Country + "|" + o.VisaType + "|" + o.VisaNumber + "|" + o.ValidTill.ToString("yyyy-MM-dd"); };
                    Delete = objVisa.DeleteEmployeeVisa;
                    break;
                case "Passport":
                    var objPassport = new EmployeePassportManagement();
                    Add = () =>
                    {
                        objPassport.AddEmployeePassport(new EmployeePassport { EmployeeId = 6303, Name = "Employee 6303", SurName = "Rao", GivenName = "Asha", Country = "India", PassportNo = "P6303", PassportType = "P", IssuePlace = "Pune", IssueCity = "Pune", IssueDate = new DateTime(2030, 1, 10), ValidTill = new DateTime(2040, 1, 9) });
                        var dtPassports = new DataTable();
                        objPassport.GetEmployeePassportDetails(ref dtPassports, 6303);
                        return Convert.ToInt32(dtPassports.Rows.Cast<DataRow>().Single()["EmployeePassportId"]);
                    };
                    Change = id => { var o = objPassport.GetEmployeePassportDetailsById(id, 6303); o.IssueCity = "Mumbai"; objPassport.UpdateEmployeePassport(o); };
                    Read = id => { var o = objPassport.GetEmployeePassportDetailsById(id, 6303); return o.EmployeePassportId == 0 ? "" : o.PassportNo + "|" + o.IssueCity + "|" + o.ValidTill.ToString("yyyy-MM-dd"); };
                    Delete = objPassport.DeleteEmployeePassport;
                    break;
                case "KYC":
                    var objKYC = new EmployeeKYCDocumentDetailsManagement();
                    Add = () =>
                    {
                        objKYC.AddEmployeeKYCDocumentDetails(new EmployeeKYCDocumentDetails { EmployeeId = 6304, DocumentTypeId = 2, DocumentNumber = "ABCDE6304F" });
                        return objKYC.GetEmployeeKYCDocumentDetails(6304).Single().EmployeePFKYCDetailsId;
                    };
                    Read = id => string.Join(";", objKYC.GetEmployeeKYCDocumentDetails(6304).Select(o => o.DocumentTypeId + "|" + o.DocumentNumber));
                    Delete = objKYC.DeleteEmployeeKYCDocumentDetails;
                    break;
                default:
                    var objAssetType = new AssetTypeManagement();
                    Add = () =>
                    {
                        objAssetType.AddAssetType(new AssetType { AssetGroupId = 3, AssetTypeName = "Laptop 6305", Remarks = "Issued on joining" });
                        return objAssetType.GetAssetTypes().Single(o => o.AssetTypeName == "Laptop 6305").AssetTypeId;
                    };
                    Change = id => { var o = objAssetType.GetAssetTypeDetails(id); o.Remarks = "Returned on leaving"; objAssetType.UpdateAssetType(o); };
                    Read = id => { var o = objAssetType.GetAssetTypeDetails(id); return o.AssetTypeId == 0 ? "" : o.AssetGroupId + "|" + o.AssetTypeName + "|" + o.Remarks; };
                    Delete = objAssetType.DeleteAssetType;
                    break;
            }

            int intId = Add();
            Change(intId);
            Assert.Equal(strExpected, Read(intId));
            Delete(intId);
            Assert.Equal("", Read(intId));
        }

        /// <summary>An employee's document is added (its id found again by the upload time), listed by the documents grid
        /// and deleted.</summary>
        [Fact]
        public void AnEmployeeDocumentIsAddedListedAndDeleted()
        {
            var objEmployeeDAL = new EmployeeDAL();
            string strId = objEmployeeDAL.AddEditDocument(new Hashtable { { "EmployeeId", 6306 }, { "DocumentTitle", "Offer letter" }, { "FileName", "offer6306.pdf" }, { "Extension", ".pdf" }, { "UploadedDate", "2032-06-01 10:15:00" }, { "LastModifiedBy", "admin" } });
            Func<string> Listed = () => string.Join(";", new DataGridDAL().getDataGridRecordsWithMaxRecords("EmployeeDocuments", "EmployeeId=6306", 0).Rows.Cast<DataRow>().Select(r => r["EmployeeDocumentId"] + "|" + r["DocumentTitle"] + "|" + r["FileName"]));

            Assert.Equal(strId + "|Offer letter|offer6306.pdf", Listed());
            objEmployeeDAL.DeleteDocument(strId);
            Assert.Equal("", Listed());
        }

        /// <summary>The payslip's hide/show switches are saved on the settings row and read back.</summary>
        [Fact]
        public void TheHideShowOptionsAreSavedAndReadBack()
        {
            var objManagement = new HideShowOptionManagement();
            objManagement.SaveHideShowOptionDetails(new HideShowOption { AdditionalEarning = true, ArrearBreakups = true, HRABreakups = true, AllDefaultedHeads = true });

            HideShowOption objOption = objManagement.GetHideShowOptionDetails();
            Assert.Equal("True|False|True|False|False|True|True", string.Join("|", objOption.AdditionalEarning, objOption.AdditionalDeduction, objOption.ArrearBreakups, objOption.Increment, objOption.SalaryRevisionHistory, objOption.HRABreakups, objOption.AllDefaultedHeads));
        }

        /// <summary>An additional earning added and deleted leaves its two entries in the audit log, the first with the
        /// employee, the second with the entry's id.</summary>
        [Fact]
        public void AnAdditionalEarningAddedAndDeletedIsAudited()
        {
            AddEmployee(6307, 20000, "Male", false);
            var objManagement = new EmployeeAdditionalEarningManagement();
            objManagement.AddEmployeeAdditionalEarnings(new EmployeeAdditionalEarning { EmployeeIds = "6307", AdditionalEarningId = 9401, PayMonth = new DateTime(2043, 7, 1), Amount = 1200, FromMonth = new DateTime(2043, 7, 1), ToMonth = new DateTime(2043, 7, 1) });
            int intId = int.Parse(Value("select EmployeeAdditionalEarningId from PRoll_EmployeeAdditionalEarnings where EmployeeId=6307"));
            objManagement.DeleteEmployeeAdditionalEarnings(intId);

            DataTable dtLog = new SalaryHeadManagement().SmartOfficePayroll_FillDataTable("select OperationName, Entity, EmpCode, EntityValues from AuditLogDetails where EmpCode='P6307' or EntityValues='EmployeeAdditionalEarningId-" + intId + "' order by AuditLogDetailsId");
            Assert.Equal(new[] { "AddEdit|EmployeeAdditionalEarning|P6307", "Delete|EmployeeAdditionalEarning|" }, dtLog.Rows.Cast<DataRow>().Select(r => r["OperationName"] + "|" + r["Entity"] + "|" + r["EmpCode"]));
        }

        /// <summary>The month list of additional earnings gives that month's earnings with the employee, company,
        /// department and earning name.</summary>
        [Fact]
        public void TheMonthListOfAdditionalEarningsHoldsThatMonthsEarningsOnly()
        {
            AddEmployee(6313, 20000, "Male", false);
            AddEmployee(6314, 20000, "Female", false);
            var objManagement = new EmployeeAdditionalEarningManagement();
            objManagement.AddEmployeeAdditionalEarnings(new EmployeeAdditionalEarning { EmployeeIds = "6313,6314", AdditionalEarningId = 9401, PayMonth = new DateTime(2043, 8, 1), Amount = 1500, FromMonth = new DateTime(2043, 8, 1), ToMonth = new DateTime(2043, 8, 1) });
            objManagement.AddEmployeeAdditionalEarnings(new EmployeeAdditionalEarning { EmployeeIds = "6313", AdditionalEarningId = 9401, PayMonth = new DateTime(2043, 9, 1), Amount = 900, FromMonth = new DateTime(2043, 9, 1), ToMonth = new DateTime(2043, 9, 1) });

            Assert.Equal(new[] { "P6313|Employee 6313|Bonus 9401|1500", "P6314|Employee 6314|Bonus 9401|1500" },
                objManagement.GetEmployeeAdditionalEarnings(new DateTime(2043, 8, 1)).Select(e => e.EmployeeCode + "|" + e.EmployeeName + "|" + e.AdditionalEarningName + "|" + e.Amount.ToString("0")).OrderBy(s => s));
        }

        /// <summary>The exemption caps of leave encashment and gratuity are read from the settings row of the year asked
        /// for.</summary>
        [Fact]
        public void TheGratuityAndLeaveEncashmentExemptionCapsAreRead()
        {
            Execute("INSERT INTO PRoll_GratuityLeaveMaxAmountDetails (FinancialYear, MaxLeaveEncashmentExemptedAmount, MaxGratuityExemptedAmount) VALUES (2031, 300000, 1000000)");
            Execute("INSERT INTO PRoll_GratuityLeaveMaxAmountDetails (FinancialYear, MaxLeaveEncashmentExemptedAmount, MaxGratuityExemptedAmount) VALUES (2032, 2500000, 2000000)");
            try
            {
                Func<int, string> Caps = intYear => { GratuityLeaveMaxAmountDetails objCaps = new EmployeeGratuityDisbrusmentManagement().GetGratuityLeaveMaxAmountDetails(intYear); return objCaps.FinancialYear + "|" + objCaps.MaxLeaveEncashmentExemptedAmount.ToString("0") + "|" + objCaps.MaxGratuityExemptedAmount.ToString("0"); };
                Assert.Equal("2032|2500000|2000000", Caps(2032));
                Assert.Equal("2031|300000|1000000", Caps(2031));
            }
            finally { Execute("DELETE FROM PRoll_GratuityLeaveMaxAmountDetails"); }
        }

        /// <summary>A rating scale is deleted unless a survey question uses it.</summary>
        [Fact]
        public void ARatingScaleInUseByASurveyQuestionIsKeptAndAnotherDeleted()
        {
            var objPerformence = new PerformenceSystemManagement();
            objPerformence.AddEditRatingScale(new Perform_RatingScale { ScaleName = "Scale 6308", TotalStarNumber = 5 });
            objPerformence.AddEditRatingScale(new Perform_RatingScale { ScaleName = "Scale 6309", TotalStarNumber = 3 });
            Func<string, string> Id = strName => Value("select RatingScaleId from Perform_RatingScale where ScaleName='" + strName + "'");
            string strUsed = Id("Scale 6308"), strFree = Id("Scale 6309");
            Execute("INSERT INTO HRMS_Question (RatingScaleId) VALUES (" + strUsed + ")");

            Assert.Equal("Rating Scale is already assigned to Survey  Question.", objPerformence.DeleteRatingScale(strUsed));
            Assert.Equal("Rating scale deleted successfully.", objPerformence.DeleteRatingScale(strFree));
            Assert.Equal("1|0", Value("select (select count(*) from Perform_RatingScale where RatingScaleId=" + strUsed + "), (select count(*) from Perform_RatingScale where RatingScaleId=" + strFree + ")"));
        }

        /// <summary>An employee's expense policy offers its sub-categories and refuses a claim above the per-instance limit
        /// or one that takes the month above the monthly limit.</summary>
        [Fact]
        public void AnExpensePolicyLimitsTheEmployeesClaims()
        {
            AddEmployee(6310, 20000, "Male", false);
            Execute("INSERT INTO PRoll_ExpenseSubCategory (ExpenseSubCategoryId, ExpenseSubCategory, IsPaidInSalary) VALUES (6310, 'Taxi 6310', 1)");
            Execute("INSERT INTO PRoll_ExpensePolicy (ExpensePolicyId, ExpensePolicyName) VALUES (6310, 'Travel 6310')");
            Execute("INSERT INTO ExpensePolicy_SubCategory (ExpensePolicyId, ExpenseSubCategoryId, PerMonthLimit, PerInstanceLimit) VALUES (6310, 6310, 3000, 2000)");
            Execute("UPDATE Employees SET ExpensePolicyId=6310 WHERE EmployeeId=6310");
            var objManagement = new EmployeeExpenseClaimManagement();
            Func<string, int, string> Claim = (strInvoice, intAmount) => objManagement.AddEmployeeExpenseClaim(new EmployeeExpenseClaim { EmployeeId = 6310, InvoiceNumber = strInvoice, InvoiceDate = new DateTime(2032, 8, 5), PayrollMonth = new DateTime(2032, 8, 1), Amount = intAmount, EmployeeAmount = intAmount, ManagerAmount = intAmount, ExpenseSubCategoryId = 6310, EmployeeRemarks = "Taxi", FileName = "taxi.pdf", ApprovedOn = new DateTime(1900, 1, 1), AdminModifiedDate = new DateTime(1900, 1, 1), SubmissionDate = DateTime.Now, ApprovedBy = "", ManagerRemarks = "", EmployeeClaimStatus = "Applied" });

            Assert.Equal("6310,", objManagement.GetExpenseSubCategoryList("6310"));
            Assert.Equal("Per Instance Limit Exceeded.", Claim("T6310-1", 2500));
            Claim("T6310-2", 1800);
            Assert.Equal("Per Month Limit Exceeded.", Claim("T6310-3", 1500));
            Assert.Equal("1800", Value("select sum(Amount) from PRoll_EmployeeExpenseClaim where EmployeeId=6310"));
        }

        /// <summary>The selected-details import sets an employee's expense policy by its name, refuses a name that is no
        /// policy, and the export writes the name back.</summary>
        [Fact]
        public void TheSelectedDetailsImportAndExportGiveTheExpensePolicyByName()
        {
            AddEmployee(6311, 20000, "Male", false);
            AddEmployee(6312, 20000, "Male", false);
            Execute("INSERT INTO PRoll_ExpensePolicy (ExpensePolicyId, ExpensePolicyName) VALUES (6311, 'Sales 6311')");
            string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelectedDetails6311.csv");
            File.WriteAllText(strFile, "EmployeeCode,ExpensePolicy\nP6311,Sales 6311\nP6312,Nothing 6312\n");

            string strResult = new EmployeeDAL().ImportEmployeeSelectedDetails(strFile, "admin", new List<string> { "EmployeeCode", "ExpensePolicy" });

            Assert.Contains("ExpensePolicy is not exists Employeecode-P6312", strResult);
            Assert.Equal("6311|0", Value("select (select ExpensePolicyId from Employees where EmployeeId=6311), (select ifnull(ExpensePolicyId,0) from Employees where EmployeeId=6312)"));
            string strExport = new EmployeeDAL().ExportEmployeeSelectedDetails(new List<string> { "ExpensePolicy" }, "EmployeeCode,EmployeeName,ExpensePolicy", "0").ToString();
            Assert.Contains("P6311,Employee 6311,Sales 6311", strExport);
            Assert.Contains("P6312,Employee 6312,None", strExport);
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

        /// <summary>A fuel allowance of 5000 a month paid as an FBP head that asks for no proof, with a bill of 1500 approved by
        /// the admin for April whose remark has an apostrophe: the April run records the bill as paid in April.</summary>
        [Fact]
        public void AnApprovedBillOfAnFBPHeadWithoutProofIsRecordedAsPaidInTheMonth()
        {
            Head(6315, "Fuel 6315", 5);
            Execute("UPDATE PRoll_SalaryHeads SET IsFBP=1 WHERE SalaryHeadId=6315");
            StaffStructure(6315, "Staff with fuel without proof");
            StructureHead(6315, "Fixed", "LumpSum", 0, 5000, 0, 6315);
            AddEmployee(6315, 20000, "Male", false);
            Execute("UPDATE Employees SET SalaryStructureId=6315 WHERE EmployeeId=6315");
            new OverrideManagement().AddOverridePayDays(6315, new DateTime(2032, 4, 1), 30);
            new FBPEmployeeProfSubmissionDetailsManagement().AddFBPEmployeeProfSubmissionDetails(new FBPEmployeeProfSubmissionDetails
            {
                EmployeeId = 6315, SalaryHeadId = 6315, SubmittedProffAmount = 1500, IsApproved = true, PaidInMonth = new DateTime(2032, 4, 1),
                InvoiceNumber = "F-6315", InvoiceDate = new DateTime(2032, 4, 10), LastModifiedBy = "admin", Remarks = "Fuel for Ravi's car"
            }, true);

            Process("6315", "2032-04-01", true);

            DataTable objPaid = new SalaryHeadManagement().SmartOfficePayroll_FillDataTable("select SalaryHeadId, PaidInMonth, SubmittedProffAmount, InvoiceNumber, Remarks from PRoll_FBPMonthlyPaidProofDetails where EmployeeId=6315");
            Assert.Equal(new[] { "6315|2032-04|1500|F-6315|Fuel for Ravi's car" }, objPaid.Rows.Cast<DataRow>()
                .Select(r => r["SalaryHeadId"] + "|" + Convert.ToDateTime(r["PaidInMonth"]).ToString("yyyy-MM") + "|" + Convert.ToDecimal(r["SubmittedProffAmount"]).ToString("0.##") + "|" + r["InvoiceNumber"] + "|" + r["Remarks"]));
        }
    }
}
