/*
 * Year-to-date payroll lookups for one employee: each method builds an Access-style SQL string
 * with # date delimiters and runs it through inherited SmartOfficePayroll helpers. Most methods
 * return one summed amount for a head over a date range. GetEmployeeDeductionYTD reads statutory
 * deduction rows and totals them in code. The two private helpers at the end reduce the caller's
 * id and date strings to a restricted form before they are put into any query built from string
 * arguments.
 */
using System;
using System.Linq;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        public decimal GetEmployeeEarningYTDActualEarning(string EmployeeId, string SalaryHeadId, string FromDate, string ToDate)
        {
            string Query = @"Select sum(SalaryHeadAmount) from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + ToSqlIdLiteral(EmployeeId) + " and SalaryHeadId=" + ToSqlIdLiteral(SalaryHeadId) + " and SalaryMonthYear between #" + ToSqlDateLiteral(FromDate) + "# and #" + ToSqlDateLiteral(ToDate) + "#";
            decimal TotalAmount = 0;
            TotalAmount = SmartOfficePayroll_ExecuteScalarDecimal(Query, "");

            return TotalAmount;
        }

        public decimal GetEmployeeEarningYTDActualAdditionalEarning(string EmployeeId, string SalaryHeadId, string FromDate, string ToDate)
        {
            string Query = @"Select sum(Amount) from PRoll_ActualEmployeeAdditionalEarning where EmployeeId=" + ToSqlIdLiteral(EmployeeId) + " and AdditionalEarningId=" + ToSqlIdLiteral(SalaryHeadId) + " and SalaryMonthYear between #" + ToSqlDateLiteral(FromDate) + "# and #" + ToSqlDateLiteral(ToDate) + "#";
            decimal TotalAmount = 0;
            TotalAmount = SmartOfficePayroll_ExecuteScalarDecimal(Query, "");

            return TotalAmount;
        }

        public decimal GetEmployeeEarningYTDFBPEarning(string EmployeeId, string SalaryHeadId, string FromDate, string ToDate)
        {
            // The query text names the proof-submission table, but the name is swapped before
            // execution, so the sum comes from PRoll_FBPMonthlyPaidProofDetails. Only rows with
            // IsApproved=1 whose PaidInMonth falls in the range count.
            string Query = @"Select sum(SubmittedProffAmount) from PRoll_FBPEmployeeProfSubmissionDetails where EmployeeId=" + ToSqlIdLiteral(EmployeeId) + " and SalaryHeadId=" + ToSqlIdLiteral(SalaryHeadId) + " and PaidInMonth between #" + ToSqlDateLiteral(FromDate) + "# and #" + ToSqlDateLiteral(ToDate) + "# and IsApproved=1";
            decimal TotalAmount = 0;
            // Replace swaps every occurrence of the table name in the string, and here it occurs
            // once.
            TotalAmount = SmartOfficePayroll_ExecuteScalarDecimal(Query.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "");

            return TotalAmount;
        }

        public decimal GetEmployeeActualDeductionYTD(string EmployeeId, string SalaryHeadId, string FromDate, string ToDate)
        {
            string Query = @"Select sum(SalaryHeadAmount) from PRoll_EmployeeActualDeductionSalaryHeads where EmployeeId=" + ToSqlIdLiteral(EmployeeId) + " and SalaryHeadId=" + ToSqlIdLiteral(SalaryHeadId) + " and SalaryMonthYear between #" + ToSqlDateLiteral(FromDate) + "# and #" + ToSqlDateLiteral(ToDate) + "#";
            decimal TotalAmount = 0;
            TotalAmount = SmartOfficePayroll_ExecuteScalarDecimal(Query, "");

            return TotalAmount;
        }

        public decimal GetEmployeeAdditionalDeductionDeductionYTD(string EmployeeId, string SalaryHeadId, string FromDate, string ToDate)
        {
            string Query = @"Select sum(Amount) from PRoll_ActualEmployeeAdditionalDeduction where EmployeeId=" + ToSqlIdLiteral(EmployeeId) + " and AdditionalDeductionId=" + ToSqlIdLiteral(SalaryHeadId) + " and SalaryMonthYear between #" + ToSqlDateLiteral(FromDate) + "# and #" + ToSqlDateLiteral(ToDate) + "#";
            decimal TotalAmount = 0;
            TotalAmount = SmartOfficePayroll_ExecuteScalarDecimal(Query, "");

            return TotalAmount;
        }

        public decimal GetEmployeeAdvanceDeductionDeductionYTD(string EmployeeId, string SalaryHeadId, string FromDate, string ToDate)
        {
            string Query = @"Select sum(AmountToRecover) from PRoll_EmployeeAdvancePaymentDetails where EmployeeId=" + ToSqlIdLiteral(EmployeeId) + " and AdvanceId=" + ToSqlIdLiteral(SalaryHeadId) + " and RecoverMontYear between #" + ToSqlDateLiteral(FromDate) + "# and #" + ToSqlDateLiteral(ToDate) + "#";
            decimal TotalAmount = 0;
            TotalAmount = SmartOfficePayroll_ExecuteScalarDecimal(Query, "");

            return TotalAmount;
        }

        public Tuple<decimal, decimal, decimal, decimal, decimal, decimal, decimal> GetEmployeeDeductionYTD(string EmployeeId, string SalaryHeadId, string FromDate, string ToDate)
        {
            decimal EmployeeEPFAmount = 0;
            decimal EmployerEPFAmount = 0;
            decimal EmployeeESIAmount = 0;
            decimal EmployerESIAmount = 0;
            decimal ProfessionalTaxAmount = 0;
            decimal EmployeeVPFAmount = 0;
            decimal EmployerLWFAmount = 0;
            decimal TDSAmount = 0;

            string sql = @"Select CurentMonthRawTax,CurentMonthEducationCess,PF_EmployeePFAmount,PF_EmployeeVolPFAmount,PFEmployeerPensionFundAmount,EmprPFContri,EPF_EPS_DiffContri,EmployeeESIAmount,EmployerESIAmount,PTAmount,LWFEmployeeContri from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + ToSqlIdLiteral(EmployeeId) + " and SalaryMonthYear between #" + ToSqlDateLiteral(FromDate) + "# and #" + ToSqlDateLiteral(ToDate) + "#";
            DataTable Dt = new DataTable();
            SmartOfficePayroll_FillDataTable(sql, "", Dt, "");

            foreach (DataRow Dr in Dt.Rows)
            {
                EmployeeEPFAmount += Convert.ToDecimal(Dr["PF_EmployeePFAmount"]);
                EmployeeVPFAmount += Convert.ToDecimal(Dr["PF_EmployeeVolPFAmount"]);
                // TDS per month is raw tax plus education cess, each treated as 0 when NULL. For
                // example, rows of 1000+40 and 1200+48 give 2288.
                TDSAmount = TDSAmount + (Dr["CurentMonthRawTax"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["CurentMonthRawTax"]))
                    + (Dr["CurentMonthEducationCess"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["CurentMonthEducationCess"]));
                // Employer EPF combines three columns: pension fund, employer PF contribution and
                // the EPF/EPS difference. Monthly values of 500, 700 and 20 add 1220.
                EmployerEPFAmount = EmployerEPFAmount + (Dr["PFEmployeerPensionFundAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["PFEmployeerPensionFundAmount"]))
                    + (Dr["EmprPFContri"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["EmprPFContri"]))
                    + (Dr["EPF_EPS_DiffContri"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["EPF_EPS_DiffContri"]));
                EmployeeESIAmount += Dr["EmployeeESIAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["EmployeeESIAmount"]);
                EmployerESIAmount += Dr["EmployerESIAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["EmployerESIAmount"]);
                ProfessionalTaxAmount += Dr["PTAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["PTAmount"]);
                EmployerLWFAmount += Dr["LWFEmployeeContri"] == DBNull.Value ? 0 : Convert.ToDecimal(Dr["LWFEmployeeContri"]);

            }

            return Tuple.Create(EmployeeEPFAmount, EmployeeVPFAmount, EmployeeESIAmount, ProfessionalTaxAmount, EmployerEPFAmount, EmployerESIAmount, TDSAmount);
        }


        public int GetEmployeeSalarySalaryStructureId_NetEarning(string EmployeeId, string PayrollMonth)
        {
            string Query = "select SalaryStructureId from PRoll_EmployeeNetEarnings where EmployeeId=" + ToSqlIdLiteral(EmployeeId) + " and PayrollMonth=#" + ToSqlDateLiteral(PayrollMonth) + "#";
            return SmartOfficePayroll_ExecuteScalarInt(Query, "");
        }




        public string TDSOverridedAmount(int EmployeeId, DateTime SalaryMonthYear)
        {
            string TDSOverriddenString = "";
            // EmployeeId is an int and the date is formatted as yyyy-MM-dd, so neither needs the
            // string helpers below.
            string Sql = "select IsOverrideTDS,TotalTaxDeducted from PRoll_ActualEmployeePF_ESI_PT_Deductions where employeeid=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";

            DataTable Dt = SmartOfficePayroll_ReturnDataTable(Sql, "");
            if (Dt.Rows.Count > 0)
            {
                // A NULL flag counts as not overridden. Only the first returned row is examined.
                bool IsOverrideTDS = Dt.Rows[0]["IsOverrideTDS"] != DBNull.Value && Convert.ToBoolean(Dt.Rows[0]["IsOverrideTDS"]);
                decimal OverridedTDSAmount = Dt.Rows[0]["TotalTaxDeducted"] == DBNull.Value ? 0 : Convert.ToDecimal(Dt.Rows[0]["TotalTaxDeducted"]);
                if (IsOverrideTDS)
                {
                    // For example, an overridden row with TotalTaxDeducted 1500 yields "TDS
                    // Override Amount - 1500".
                    TDSOverriddenString = ("TDS Override Amount - " + OverridedTDSAmount.ToString());
                }
            }
            return TDSOverriddenString;
        }

        private static string ToSqlIdLiteral(string Value)
        {
            long Id;
            return long.TryParse(Value, out Id) ? Id.ToString() : "NULL";
        }

        private static string ToSqlDateLiteral(string Value)
        {
            return (Value ?? "").Replace("#", "").Replace("'", "").Replace(";", "");
        }


    }
}
