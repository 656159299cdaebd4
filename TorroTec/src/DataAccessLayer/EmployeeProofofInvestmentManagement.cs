/*
 * Stores and reads an employee's income-tax exemption declarations, proof-of-investment entries,
 * other-income figures and rent paid, and reworks one month's deducted tax across the payroll
 * tables. Most methods open the inherited connection, build SQL text by joining values into the
 * statement, run it through the SmartOfficePayroll_ helpers, and close the connection in a finally
 * block. Saves usually delete the existing row for the same key and then insert, so saving again
 * replaces the row rather than adding a second one. Rent flows through two tables:
 * AddEmployeeYearlyRentPaid writes a yearly row under exemption id 1, AddEmployeeMonthlyRentPaid
 * writes one row per month, and GetEmployeeMonthlyRentPaid merges both into a twelve-month view.
 * UpdateTDSDeductedAmount keeps a month's deduction, net-earnings and tax-computation rows in step
 * by swapping the old tax amount for the new one.
 */
#region Name Space Reference

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TorroTec.Models;

#endregion

namespace TorroTec.DataAccessLayer
{
    #region EmployeeProofofInvestmentManagement

    /// <summary>
    /// Data-access methods over the payroll tax tables, using the connection and query helpers
    /// inherited from DatabaseGlobal; the class keeps no state of its own between calls.
    /// </summary>
    public class EmployeeProofofInvestmentManagement : DatabaseGlobal
    {
        #region Public Functions

        #region Employee TDS Exemption
        /// <summary>
        /// Replaces the employee's proof-of-investment row for one exemption and year. It deletes
        /// any row matching EmployeeId, FinancialYear and TDSExemptionId, then inserts the object's
        /// values, so this path leaves at most one row per triple.
        /// </summary>
        public void AddEmployeeTDSExemption(EmployeeProofofInvestment objEmployeeProofofInvestment)
        {
            try
            {
                OpenConnection();
                String sFinancialYear = objEmployeeProofofInvestment.FinancialYear.ToString();
                Int16 iFinancialYear = Convert.ToInt16(objEmployeeProofofInvestment.FinancialYear + 1);
                string sFinancialYear1 = iFinancialYear.ToString();
                DateTime dtYearStart = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(iFinancialYear);
                DateTime dtYearEnd = CommonFunction.GetFinancialYearEndDate_DateTime(iFinancialYear);
                // A DeclaredAmount of -1 skips both the delete and the insert, so any stored row
                // for this exemption stays as it was.
                if (objEmployeeProofofInvestment.DeclaredAmount != -1)
                {
                    // The delete must run before the insert; in the other order the new row would
                    // match the delete's filter and be removed as well.
                    string sSelect = "delete from PRoll_EmployeeProofofInvestment where EmployeeId= " + objEmployeeProofofInvestment.EmployeeId.ToString() + " and FinancialYear=" + objEmployeeProofofInvestment.FinancialYear.ToString() + " and TDSExemptionId=" + objEmployeeProofofInvestment.TDSExemptionId.ToString() + " ";
                    SmartOfficePayroll_ExecuteNonQuery(sSelect, "");

                    // Text fields go through EscapeSqlValue before they are quoted. Booleans are
                    // written with ToString, so IsProofSubmitted is stored from the text 'True' or
                    // 'False'. NoDocument is written unquoted as a number.
                    string sUpdate = "INSERT INTO PRoll_EmployeeProofofInvestment (EmployeeId, FinancialYear, TDSExemptionId, DeclaredAmount, IsProofSubmitted,Remarks,Status,Approved ,NoDocument) Values (" + objEmployeeProofofInvestment.EmployeeId.ToString() + ", '" + objEmployeeProofofInvestment.FinancialYear.ToString() + "', " + objEmployeeProofofInvestment.TDSExemptionId.ToString() + ", '" + objEmployeeProofofInvestment.DeclaredAmount.ToString() + "',  '" + objEmployeeProofofInvestment.IsProofSubmitted.ToString() + "','" + EscapeSqlValue(objEmployeeProofofInvestment.Remarks) +"','" + EscapeSqlValue(objEmployeeProofofInvestment.Status) +"','" + EscapeSqlValue(objEmployeeProofofInvestment.Approved) +"'," + objEmployeeProofofInvestment.NoDocument.ToString() + " )";
                    SmartOfficePayroll_ExecuteNonQuery(sUpdate, "");

                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Rewrites every column of one proof row. The row is matched on the EmployeeTDSExemptionId
        /// column using the object's EmployeeProofofInvestmentId value. EmployeeId, FinancialYear
        /// and TDSExemptionId are overwritten as well, so the object must carry the full row and
        /// not only the changed fields.
        /// </summary>
        public void UpdateEmployeeTDSExemption(EmployeeProofofInvestment objEmployeeTDSExemption)
        {
            try
            {
                OpenConnection();
                String sUpdate = "UPDATE PRoll_EmployeeProofofInvestment SET    EmployeeId = " + objEmployeeTDSExemption.EmployeeId.ToString() + ", FinancialYear = '" + objEmployeeTDSExemption.FinancialYear.ToString() + "', TDSExemptionId = " + objEmployeeTDSExemption.TDSExemptionId.ToString() + ", DeclaredAmount = '" + objEmployeeTDSExemption.DeclaredAmount.ToString() + "', IsProofSubmitted = '" + objEmployeeTDSExemption.IsProofSubmitted.ToString() + "',Remarks='" + EscapeSqlValue(objEmployeeTDSExemption.Remarks) +"',Status='" + EscapeSqlValue(objEmployeeTDSExemption.Status) +"',Approved='" + EscapeSqlValue(objEmployeeTDSExemption.Approved) +"'  , NoDocument = " + objEmployeeTDSExemption.NoDocument.ToString() + "  WHERE  EmployeeTDSExemptionId = " + objEmployeeTDSExemption.EmployeeProofofInvestmentId.ToString() + " ";
                SmartOfficePayroll_ExecuteNonQuery(sUpdate, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Saves the other-income entry for an employee and year as a single row. An existing row
        /// keyed by EmployeeId and FinancialYear is updated in place; otherwise a new row is
        /// inserted with the same values.
        /// </summary>
        public void UpdateEmployeePOIOtherIncome(EmployeePOIOtherIncome objEmployeeOtherIncome)
        {
            try
            {
                OpenConnection();
                String sUpdate = "";

                // The probe returns 1 when a row exists for this employee and year, and the result
                // decides between the UPDATE and the INSERT built below.
                String sSelect = "SELECT 1 FROM PRoll_EmployeePOIOtherIncome Where EmployeeId=" + objEmployeeOtherIncome.EmployeeId.ToString() + " and FinancialYear=" + objEmployeeOtherIncome.FinancialYear.ToString() + "";
                Int16 iEmployeeTDSExemptionId = Convert.ToInt16(SmartOfficePayroll_ExecuteScalar(sSelect, ""));
                // The unsuffixed and the 1-suffixed Remarks, Status, Approved, IsProofSubmitted
                // and NoDocument columns are separate sets, and both branches write all of them.
                if (iEmployeeTDSExemptionId > 0)
                    sUpdate = "UPDATE PRoll_EmployeePOIOtherIncome SET FinancialYear =  " + objEmployeeOtherIncome.FinancialYear.ToString() + ", OtherIncome1 = " + objEmployeeOtherIncome.OtherIncome1.ToString() + ", OtherIncome2 = " + objEmployeeOtherIncome.OtherIncome2.ToString() + ", IncomeFromHouseProperty = " + objEmployeeOtherIncome.IncomeFromHouseProperty.ToString() + ", InterestOnHousingLoan = " + objEmployeeOtherIncome.InterestOnHousingLoan.ToString() + ", OtherIncome1Name='" + EscapeSqlValue(objEmployeeOtherIncome.OtherIncome1Name) + "', OtherIncome2Name='" + EscapeSqlValue(objEmployeeOtherIncome.OtherIncome2Name) + "' , Remarks = '" + EscapeSqlValue(objEmployeeOtherIncome.Remarks) + "' , Remarks1 = '" + EscapeSqlValue(objEmployeeOtherIncome.Remarks1) + "', Status = '" + EscapeSqlValue(objEmployeeOtherIncome.Status) + "' , Status1 = '" + EscapeSqlValue(objEmployeeOtherIncome.Status1) + "'  , Approved  = '" + EscapeSqlValue(objEmployeeOtherIncome.Approved) + "' , Approved1  = '" + EscapeSqlValue(objEmployeeOtherIncome.Approved1) + "' , IsProofSubmitted  = '" + objEmployeeOtherIncome.IsProofSubmitted.ToString() + "'  , IsProofSubmitted1  = '" + objEmployeeOtherIncome.IsProofSubmitted1.ToString() + "' ,NoDocument = " + objEmployeeOtherIncome.NoDocument.ToString() + ",NoDocument1 = " + objEmployeeOtherIncome.NoDocument1.ToString() + "  WHERE  EmployeeId=" + objEmployeeOtherIncome.EmployeeId.ToString() + " and FinancialYear=" + objEmployeeOtherIncome.FinancialYear.ToString();
                else
                    sUpdate = "insert into PRoll_EmployeePOIOtherIncome(FinancialYear, EmployeeId, OtherIncome1, OtherIncome2, IncomeFromHouseProperty, InterestOnHousingLoan,OtherIncome1Name,OtherIncome2Name,IsProofSubmitted,IsProofSubmitted1,Remarks,Remarks1,Approved,Approved1,Status,Status1 ,NoDocument,NoDocument1 )" + "Values (" + objEmployeeOtherIncome.FinancialYear.ToString() + ", " + objEmployeeOtherIncome.EmployeeId.ToString() + ", " + objEmployeeOtherIncome.OtherIncome1.ToString() + ", " + objEmployeeOtherIncome.OtherIncome2.ToString() + ", " + objEmployeeOtherIncome.IncomeFromHouseProperty.ToString() + ", " + objEmployeeOtherIncome.InterestOnHousingLoan.ToString() + ",'" + EscapeSqlValue(objEmployeeOtherIncome.OtherIncome1Name) + "','" + EscapeSqlValue(objEmployeeOtherIncome.OtherIncome2Name) + "' ,'" + objEmployeeOtherIncome.IsProofSubmitted.ToString() + "' ,'" + objEmployeeOtherIncome.IsProofSubmitted1.ToString() + "' ,'" + EscapeSqlValue(objEmployeeOtherIncome.Remarks) + "' ,'" + EscapeSqlValue(objEmployeeOtherIncome.Remarks1) + "' ,'" + EscapeSqlValue(objEmployeeOtherIncome.Approved) + "' ,'" + EscapeSqlValue(objEmployeeOtherIncome.Approved1) + "' ,'" + EscapeSqlValue(objEmployeeOtherIncome.Status) + "' ,'" + EscapeSqlValue(objEmployeeOtherIncome.Status1) + "' ,'" + objEmployeeOtherIncome.NoDocument.ToString() + "' ,'" + objEmployeeOtherIncome.NoDocument1.ToString() + "' )";
                // Only one of the two statements runs: either the update or the insert chosen
                // above.
                SmartOfficePayroll_ExecuteNonQuery(sUpdate, "");

            }

            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Returns the employee's exemption rows for one year joined to the exemption master, as a
        /// DataTable. A DescriptionHeader column is always added with an empty string so callers
        /// can fill it in later.
        /// </summary>
        public DataTable GetEmployeeTDSExemptionDetailsDataTable(int EmployeeId, int FinancialYear)
        {
            DataTable dsEmp = new DataTable();
            try
            {
                OpenConnection();
                // The left join is filtered on EmployeeId and FinancialYear, so exemptions the
                // employee has no row for in that year are dropped from the result. EffectiveFinancialYear 0 marks exemptions that
                // apply in every year. The 'PF Deduction' name is returned as 'PFDeduction'.
                String sSelect = "SELECT     PRoll_TDSExemption.TDSExemptionId, Replace(PRoll_TDSExemption.ExemptionName,'PF Deduction','PFDeduction') as ExemptionName, ExemptionCategory, MaxExemptionLimit,SeprateExemptionLimit, EmployeeId, FinancialYear, DeclaredAmount, ActualAmount, IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber,[Description],'' as DescriptionHeader FROM         PRoll_TDSExemption LEFT OUTER JOIN PRoll_EmployeeTDSExemption ON PRoll_TDSExemption.TDSExemptionId = PRoll_EmployeeTDSExemption.TDSExemptionId  where (EffectiveFinancialYear=" + FinancialYear.ToString() + " or EffectiveFinancialYear=0) and EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + "";
                // The table is filled in place and handed back to the caller undisposed. If the
                // fill throws, the finally block still closes the connection and the exception
                // reaches the caller.
                SmartOfficePayroll_FillDataTable(sSelect, "", dsEmp, "");
            }
            finally
            {
                CloseConnection();
            }
            return dsEmp;

        }
        #endregion

        #region NewIT Changes 2020

        /// <summary>
        /// Builds a twelve-month rent view for the financial year running from April of
        /// FinancialYear to March of FinancialYear + 1. When the company setting read below is 0,
        /// the yearly rent row is first spread evenly over all twelve months. Monthly rows then
        /// override the months they cover. Yearly totals come from the sum of the months unless the
        /// yearly row holds a positive amount, which then takes their place.
        /// </summary>
        public EmployeeMonthlyRentPaid GetEmployeeMonthlyRentPaid(int EmployeeId, int FinancialYear)
        {
            DataSet ds = new DataSet();
            EmployeeMonthlyRentPaid objEmployeeMonthlyRentPaid = new EmployeeMonthlyRentPaid();
            
            try
            {
                OpenConnection();
                string sFinancialYear = FinancialYear.ToString();
                // The begin and end dates bound the monthly query below. BETWEEN includes both
                // ends.
                DateTime dtYearStart = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(FinancialYear);
                DateTime dtYearEnd = CommonFunction.GetFinancialYearEndDate_DateTime(FinancialYear);

                // Loads every monthly rent row for the employee inside the year. Dates are
                // formatted as yyyy-MM-dd between # delimiters.
                String sSelect = "SELECT * FROM   Proll_EmployeeMonthlyRentPaid WHERE  EmployeeId = " + EmployeeId.ToString() + " and RentPaidMonth between #" + dtYearStart.ToString("yyyy-MM-dd") + "# and #" + dtYearEnd.ToString("yyyy-MM-dd") + "# ";
                SmartOfficePayroll_FillDataset(sSelect, "", ds, "");

                sSelect = "select IsCalculateHRAMonthly from proll_mastercompany";
                // The same company setting drives IsCalculateHRAMonthly. When that method would
                // return false, the value here is 0 and the yearly rent is spread over the months.
                Int32 iIsCalculateHRAMonthly = SmartOfficePayroll_ExecuteScalarOppositeInt(sSelect, "");

                double iRentPaidDeclaredAmount = 0;
                double iRentPaidActualAmount = 0;
                if (iIsCalculateHRAMonthly == 0)
                {
                    DataTable dtRent = new DataTable();
                    // Reads the yearly rent row stored under exemption id 1, the row that
                    // AddEmployeeYearlyRentPaid writes.
                    sSelect = "select * from proll_EmployeeTDSExemption WHERE  EmployeeId = " + EmployeeId.ToString() + " and TDSExemptionId=1 and FinancialYear=" + FinancialYear.ToString();
                    SmartOfficePayroll_FillDataTable(sSelect, "", dtRent, "");

                    // With no yearly row, the months keep their default values and both yearly
                    // amounts stay 0, so the sums computed later decide the totals.
                    if (dtRent.Rows.Count > 0)
                    {
                        DataRow dr = dtRent.Rows[0];
                        iRentPaidDeclaredAmount = Convert.ToDouble(dr["DeclaredAmount"]);
                        iRentPaidActualAmount = Convert.ToDouble(dr["ActualAmount"]);


                        // Each month gets a twelfth of the yearly figure. For example, an actual
                        // yearly amount of 120000 gives 10000 per month.
                        double monthRentPaidActualAmount = iRentPaidActualAmount / 12;
                        double monthRentPaidDeclaredAmount = iRentPaidDeclaredAmount / 12;
                        objEmployeeMonthlyRentPaid.YearlyRentPaidActualAmount = iRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.YearlyRentPaidDeclaredAmount = iRentPaidDeclaredAmount;

                        

                        // The metro flag comes from the company of the employee's first matching
                        // Employees row. It is applied to every month until a monthly row
                        // overrides it.
                        sSelect = "select IsMetro from companies where CompanyId=(select top 1 CompanyId from Employees where EmployeeId=" + EmployeeId.ToString() + ")";
                        Boolean isMetro = SmartOfficePayroll_ExecuteScalarBool(sSelect, "");

                        objEmployeeMonthlyRentPaid.AprMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.AprMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.AprMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.AprMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.MayMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.MayMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.MayMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.JunMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.JunMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.JunMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.JulMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.JulMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.JulMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.AugMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.AugMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.AugMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.SepMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.SepMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.SepMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.OctMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.OctMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.OctMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.NovMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.NovMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.NovMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.DecMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.DecMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.DecMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.JanMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.JanMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.JanMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.FebMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.FebMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.FebMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;

                        objEmployeeMonthlyRentPaid.MarMonthIsMetro = isMetro;
                        objEmployeeMonthlyRentPaid.MarMonthRentPaidActualAmount = monthRentPaidActualAmount;
                        objEmployeeMonthlyRentPaid.MarMonthRentPaidDeclaredAmount = monthRentPaidDeclaredAmount;
                    }
                }
               
                // The dataset fill above always produces this table, possibly with no rows. Months
                // without a matching row keep whatever the spread step set, or their defaults.
                DataTable dt = ds.Tables[0];
                // DataTable.Select compares RentPaidMonth with the first day of each month, so
                // only rows dated on the 1st are found. For FinancialYear 2023 the lookups run
                // from 2023-04-01 to 2023-12-01. If several rows match, FirstOrDefault takes the
                // first.
                DataRow drApr = dt.Select("RentPaidMonth='" + FinancialYear + "-04-01'").FirstOrDefault();
                DataRow drMay = dt.Select("RentPaidMonth='" + FinancialYear + "-05-01'").FirstOrDefault();
                DataRow drJun = dt.Select("RentPaidMonth='" + FinancialYear + "-06-01'").FirstOrDefault();
                DataRow drJul = dt.Select("RentPaidMonth='" + FinancialYear + "-07-01'").FirstOrDefault();
                DataRow drAug = dt.Select("RentPaidMonth='" + FinancialYear + "-08-01'").FirstOrDefault();
                DataRow drSep = dt.Select("RentPaidMonth='" + FinancialYear + "-09-01'").FirstOrDefault();
                DataRow drOct = dt.Select("RentPaidMonth='" + FinancialYear + "-10-01'").FirstOrDefault();
                DataRow drNov = dt.Select("RentPaidMonth='" + FinancialYear + "-11-01'").FirstOrDefault();
                DataRow drDec = dt.Select("RentPaidMonth='" + FinancialYear + "-12-01'").FirstOrDefault();
                // January to March belong to the next calendar year. For FinancialYear 2023 these
                // lookups are 2024-01-01, 2024-02-01 and 2024-03-01.
                DataRow drJan = dt.Select("RentPaidMonth='" + (FinancialYear + 1) + "-01-01'").FirstOrDefault();
                DataRow drFeb = dt.Select("RentPaidMonth='" + (FinancialYear + 1) + "-02-01'").FirstOrDefault();
                DataRow drMar = dt.Select("RentPaidMonth='" + (FinancialYear + 1) + "-03-01'").FirstOrDefault();


                // A found row replaces all three fields for that month, overriding any evenly
                // spread value. IsMetro, RentPaidAmount and DeclaredAmount must be non-null, or
                // the conversions throw.
                if (drApr!=null)
                {
                    objEmployeeMonthlyRentPaid.AprMonthIsMetro = Convert.ToBoolean(drApr["IsMetro"]);
                    objEmployeeMonthlyRentPaid.AprMonthRentPaidActualAmount = Convert.ToDouble(drApr["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount = Convert.ToDouble(drApr["DeclaredAmount"]);
                }

                if (drMay != null)
                {
                    objEmployeeMonthlyRentPaid.MayMonthIsMetro = Convert.ToBoolean(drMay["IsMetro"]);
                    objEmployeeMonthlyRentPaid.MayMonthRentPaidActualAmount = Convert.ToDouble(drMay["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.MayMonthRentPaidDeclaredAmount = Convert.ToDouble(drMay["DeclaredAmount"]);
                }
                if (drJun != null)
                {
                    objEmployeeMonthlyRentPaid.JunMonthIsMetro = Convert.ToBoolean(drJun["IsMetro"]);
                    objEmployeeMonthlyRentPaid.JunMonthRentPaidActualAmount = Convert.ToDouble(drJun["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.JunMonthRentPaidDeclaredAmount = Convert.ToDouble(drJun["DeclaredAmount"]);
                }
                if (drJul != null)
                {
                    objEmployeeMonthlyRentPaid.JulMonthIsMetro = Convert.ToBoolean(drJul["IsMetro"]);
                    objEmployeeMonthlyRentPaid.JulMonthRentPaidActualAmount = Convert.ToDouble(drJul["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.JulMonthRentPaidDeclaredAmount = Convert.ToDouble(drJul["DeclaredAmount"]);
                }
                if (drAug != null)
                {
                    objEmployeeMonthlyRentPaid.AugMonthIsMetro = Convert.ToBoolean(drAug["IsMetro"]);
                    objEmployeeMonthlyRentPaid.AugMonthRentPaidActualAmount = Convert.ToDouble(drAug["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.AugMonthRentPaidDeclaredAmount = Convert.ToDouble(drAug["DeclaredAmount"]);
                }
                if (drSep != null)
                {
                    objEmployeeMonthlyRentPaid.SepMonthIsMetro = Convert.ToBoolean(drSep["IsMetro"]);
                    objEmployeeMonthlyRentPaid.SepMonthRentPaidActualAmount = Convert.ToDouble(drSep["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.SepMonthRentPaidDeclaredAmount = Convert.ToDouble(drSep["DeclaredAmount"]);
                }
                if (drOct != null)
                {
                    objEmployeeMonthlyRentPaid.OctMonthIsMetro = Convert.ToBoolean(drOct["IsMetro"]);
                    objEmployeeMonthlyRentPaid.OctMonthRentPaidActualAmount = Convert.ToDouble(drOct["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.OctMonthRentPaidDeclaredAmount = Convert.ToDouble(drOct["DeclaredAmount"]);
                }
                if (drNov != null)
                {
                    objEmployeeMonthlyRentPaid.NovMonthIsMetro = Convert.ToBoolean(drNov["IsMetro"]);
                    objEmployeeMonthlyRentPaid.NovMonthRentPaidActualAmount = Convert.ToDouble(drNov["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.NovMonthRentPaidDeclaredAmount = Convert.ToDouble(drNov["DeclaredAmount"]);
                }
                if (drDec != null)
                {
                    objEmployeeMonthlyRentPaid.DecMonthIsMetro = Convert.ToBoolean(drDec["IsMetro"]);
                    objEmployeeMonthlyRentPaid.DecMonthRentPaidActualAmount = Convert.ToDouble(drDec["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.DecMonthRentPaidDeclaredAmount = Convert.ToDouble(drDec["DeclaredAmount"]);
                }
                if (drJan != null)
                {
                    objEmployeeMonthlyRentPaid.JanMonthIsMetro = Convert.ToBoolean(drJan["IsMetro"]);
                    objEmployeeMonthlyRentPaid.JanMonthRentPaidActualAmount = Convert.ToDouble(drJan["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.JanMonthRentPaidDeclaredAmount = Convert.ToDouble(drJan["DeclaredAmount"]);
                }
                if (drFeb != null)
                {
                    objEmployeeMonthlyRentPaid.FebMonthIsMetro = Convert.ToBoolean(drFeb["IsMetro"]);
                    objEmployeeMonthlyRentPaid.FebMonthRentPaidActualAmount = Convert.ToDouble(drFeb["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.FebMonthRentPaidDeclaredAmount = Convert.ToDouble(drFeb["DeclaredAmount"]);
                }

                if (drMar != null)
                {
                    objEmployeeMonthlyRentPaid.MarMonthIsMetro = Convert.ToBoolean(drMar["IsMetro"]);
                    objEmployeeMonthlyRentPaid.MarMonthRentPaidActualAmount = Convert.ToDouble(drMar["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.MarMonthRentPaidDeclaredAmount = Convert.ToDouble(drMar["DeclaredAmount"]);
                }

                // The yearly totals become the sum of the twelve months. With 10000 in every
                // month, the actual total is 120000.
                objEmployeeMonthlyRentPaid.YearlyRentPaidActualAmount = objEmployeeMonthlyRentPaid.AprMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.MayMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.JunMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.JulMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.AugMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.SepMonthRentPaidActualAmount +objEmployeeMonthlyRentPaid.OctMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.NovMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.DecMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.JanMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.FebMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.MarMonthRentPaidActualAmount;
                objEmployeeMonthlyRentPaid.YearlyRentPaidDeclaredAmount = objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.MayMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.JunMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.JulMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.AugMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.SepMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.OctMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.NovMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.DecMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.JanMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.FebMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.MarMonthRentPaidDeclaredAmount;
                // A positive yearly row replaces the sum. When some months were overridden by
                // monthly rows, the yearly figure still comes from that yearly row; when the
                // spread step did not run, these variables are 0 and the sums stand.
                if (iRentPaidDeclaredAmount > 0)
                    objEmployeeMonthlyRentPaid.YearlyRentPaidDeclaredAmount = iRentPaidDeclaredAmount;
                if (iRentPaidActualAmount > 0)
                    objEmployeeMonthlyRentPaid.YearlyRentPaidActualAmount = iRentPaidActualAmount;

            }
            finally
            {
                CloseConnection();
            }
            return objEmployeeMonthlyRentPaid;
        }
        /// <summary>
        /// Replaces the rent row for one employee and month by deleting any row on that exact date
        /// and inserting the new values. GetEmployeeMonthlyRentPaid only finds rows dated on the
        /// first of a month.
        /// </summary>
        public void AddEmployeeMonthlyRentPaid(string EmployeeId, string RentPaidMonth, double RentPaidAmount, double DeclaredAmount, Boolean IsMetro)
        {
            try
            {
                // Parsing EmployeeId as an integer before it goes into the SQL makes a non-numeric
                // id throw a FormatException before the connection is opened.
                EmployeeId = Convert.ToInt32(EmployeeId).ToString();
                OpenConnection();

                // RentPaidMonth is parsed with Convert.ToDateTime using the current culture and
                // written back as yyyy-MM-dd, so the delete and the insert use the same date.
                String sModify = " delete from Proll_EmployeeMonthlyRentPaid where EmployeeId=" + EmployeeId + " and RentPaidMonth=#" + Convert.ToDateTime(RentPaidMonth).ToString("yyyy-MM-dd") + "# ";
                SmartOfficePayroll_ExecuteNonQuery(sModify, "");

                // Convert.ToInt32 rounds the amounts to whole numbers, with halves going to the
                // even value: 1500.5 becomes 1500 and 1501.5 becomes 1502. IsMetro is written
                // unquoted as True or False.
                sModify = "  INSERT INTO Proll_EmployeeMonthlyRentPaid (EmployeeId, RentPaidMonth, RentPaidAmount, DeclaredAmount, IsMetro) Values (" + EmployeeId + ", '" + Convert.ToDateTime(RentPaidMonth).ToString("yyyy-MM-dd") + "',  " + Convert.ToInt32(RentPaidAmount).ToString() + ", " + Convert.ToInt32(DeclaredAmount).ToString() + ", " + IsMetro.ToString() + " )";
                SmartOfficePayroll_ExecuteNonQuery(sModify, "");

            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Replaces the employee's yearly rent row, stored as exemption id 1 in
        /// PRoll_EmployeeTDSExemption, and marks proof as submitted. GetEmployeeMonthlyRentPaid
        /// reads this row back.
        /// </summary>
        public void AddEmployeeYearlyRentPaid(string EmployeeId, string FinancialYear, double DeclaredAmount, double RentPaidAmount)
        {
            try
            {
                EmployeeId = Convert.ToInt32(EmployeeId).ToString();
                // Both ids are parsed as integers before they are put into SQL. A non-numeric
                // value throws before any query runs.
                FinancialYear = Convert.ToInt32(FinancialYear).ToString();
                OpenConnection();

                String sDelete = "delete from PRoll_EmployeeTDSExemption where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + " and TDSExemptionId=1";
                SmartOfficePayroll_ExecuteNonQuery(sDelete, "");

                // The declared and actual amounts are rounded to whole numbers by Convert.ToInt32,
                // in the same way as the monthly rent.
                sDelete = "INSERT INTO PRoll_EmployeeTDSExemption (EmployeeId, FinancialYear, TDSExemptionId, DeclaredAmount, ActualAmount,IsProofSubmitted) Values (" + EmployeeId + ", '" + FinancialYear + "',1,  '" + Convert.ToInt32(DeclaredAmount).ToString() + "', '" + Convert.ToInt32(RentPaidAmount).ToString() + "', 1)";
                SmartOfficePayroll_ExecuteNonQuery(sDelete, "");

            }
            finally
            {
                CloseConnection();
            }
        }


        #endregion

        /// <summary>
        /// Returns every employee's exemption rows for one year, mapped to EmployeeTDSExemption
        /// objects by CommonFunction.ConvertDataTable.
        /// </summary>
        public List<EmployeeTDSExemption> GetEmployeeTDSExemptionDetails(int FinancialYear)
        {
            DataSet ds = new DataSet();
            List<EmployeeTDSExemption> objEmployeeTDSExemptionList = new List<EmployeeTDSExemption>();
            var dtEmployeeTDSExemption = new DataTable();
            try
            {
                OpenConnection();
                // The OR is grouped, so rows with EffectiveFinancialYear 0 are returned only for
                // the requested FinancialYear.
                string sSelect = "SELECT PRoll_TDSExemption.TDSExemptionId, ExemptionName, ExemptionCategory, MaxExemptionLimit,SeprateExemptionLimit, EmployeeId, FinancialYear, DeclaredAmount, ActualAmount, IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber " + "FROM PRoll_TDSExemption LEFT OUTER JOIN PRoll_EmployeeTDSExemption ON " + "PRoll_TDSExemption.TDSExemptionId =PRoll_EmployeeTDSExemption.TDSExemptionId WHERE PRoll_EmployeeTDSExemption.FinancialYear = " + FinancialYear.ToString() + " and (EffectiveFinancialYear=" + FinancialYear.ToString() + " or EffectiveFinancialYear=0) ";
                SmartOfficePayroll_FillDataset(sSelect, "", ds, "");
                // The conversion runs inside try, before the finally block disposes the dataset.
                objEmployeeTDSExemptionList = CommonFunction.ConvertDataTable<EmployeeTDSExemption>(ds.Tables[0]);
            }
            finally
            {
                ds.Dispose();
                dtEmployeeTDSExemption.Dispose();
                CloseConnection();
            }
            return objEmployeeTDSExemptionList;
        }
        /// <summary>
        /// Lists each exemption that applies to the year, with the employee's proof data attached
        /// where a row exists. Master rows come from PRoll_TDSExemption, and proof rows come from
        /// PRoll_EmployeeProofofInvestment for this employee and year.
        /// </summary>
        public List<EmployeeProofofInvestment> GetEmployeeProofofInvestmentDetails(int EmployeeId, int FinancialYear)
        {
            DataTable dtEmployeeTDSExemption = new DataTable();
            DataTable dtTDSExemption = new DataTable();
            List<EmployeeProofofInvestment> objEmployeeProofofInvestmentList = new List<EmployeeProofofInvestment>();
            var dtEmployeeProofofInvestment = new DataTable();
            try
            {
                OpenConnection();
               
                //Get Existing TDS
                String sSelect = "SELECT * FROM PRoll_TDSExemption where  EffectiveFinancialYear=" + FinancialYear.ToString() + " or EffectiveFinancialYear=0";
                // The exemption master rows that apply in the year are loaded first; the
                // employee's proof rows are matched against them in memory.
                SmartOfficePayroll_FillDataTable(sSelect, "", dtTDSExemption, "");

                sSelect = "SELECT * FROM PRoll_EmployeeProofofInvestment where   EmployeeId=" + EmployeeId.ToString() + " and FinancialYear=" + FinancialYear.ToString() + "";
                SmartOfficePayroll_FillDataTable(sSelect, "", dtEmployeeTDSExemption, "");
                // The result has one entry per exemption that applies this year. Employee fields
                // are filled only when a proof row exists for it. The proof rows are filtered
                // by year, so the first matching row of that year for the exemption wins.
                foreach (DataRow dr in dtTDSExemption.Rows)
                {
                    // The lookup runs in memory with DataTable.Select on TDSExemptionId, and
                    // FirstOrDefault returns null when there is no proof row.
                    var drProofofInvestment = dtEmployeeTDSExemption.Select("TDSExemptionId=" + dr["TDSExemptionId"]?.ToString()).FirstOrDefault();
                    // The master limits are converted with Convert.ToDecimal and must be non-null.
                    // Convert.ToString turns a null ExemptionName, ExemptionCategory or
                    // Description into an empty string.
                    var obj = new EmployeeProofofInvestment()
                    {
                        TDSExemptionId = Convert.ToInt16(dr["TDSExemptionId"]),
                        ExemptionName = Convert.ToString(dr["ExemptionName"]),
                        ExemptionCategory = Convert.ToString(dr["ExemptionCategory"]),
                        MaxExemptionLimit = Convert.ToDecimal(dr["MaxExemptionLimit"]),
                        SeprateExemptionLimit = Convert.ToDecimal(dr["SeprateExemptionLimit"]),
                        Description = Convert.ToString(dr["Description"]),
                       


                    };
                    // Null proof columns map to defaults: DeclaredAmount to 0, IsProofSubmitted to
                    // false, NoDocument to 0, and the text fields to empty strings.
                    if (drProofofInvestment != null)
                    {
                        // EmployeeId and FinancialYear are narrowed to Int16. Values above 32767
                        // make Convert.ToInt16 throw an OverflowException.
                        obj.EmployeeId = Convert.ToInt16(drProofofInvestment["EmployeeId"]);
                        obj.FinancialYear = Convert.ToInt16(drProofofInvestment["FinancialYear"]);
                        obj.DeclaredAmount = drProofofInvestment["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drProofofInvestment["DeclaredAmount"]);
                        obj.IsProofSubmitted = drProofofInvestment["IsProofSubmitted"] != DBNull.Value && Convert.ToBoolean(drProofofInvestment["IsProofSubmitted"]);
                        obj.Remarks = Convert.ToString(drProofofInvestment["Remarks"]);
                        obj.Status = Convert.ToString(drProofofInvestment["Status"]);
                        obj.Approved = Convert.ToString(drProofofInvestment["Approved"]);
                        obj.NoDocument = drProofofInvestment["NoDocument"]==DBNull.Value? 0: Convert.ToInt32(drProofofInvestment["NoDocument"]);

                    }
                    objEmployeeProofofInvestmentList.Add(obj);
                }
            }
            finally
            {
                dtEmployeeTDSExemption.Dispose();
                dtEmployeeProofofInvestment.Dispose();
                CloseConnection();
            }
            return objEmployeeProofofInvestmentList;
        }

   
    /// <summary>
    /// Year-only form of the exemption query. It returns every employee's joined exemption rows for
    /// one year as a DataTable, comparing the year values as quoted literals.
    /// </summary>
    public DataTable GetEmployeeTDSExemptionDetailsDataTable(int FinancialYear)
        {
            DataSet ds = new DataSet();
            List<EmployeeTDSExemption> objEmployeeTDSExemptionList = new List<EmployeeTDSExemption>();
            var dtEmployeeTDSExemption = new DataTable();
            try
            {
                OpenConnection();
                String sSelect = "SELECT PRoll_TDSExemption.TDSExemptionId, ExemptionName, ExemptionCategory, MaxExemptionLimit,SeprateExemptionLimit, EmployeeId, FinancialYear, DeclaredAmount, ActualAmount, IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber " + "FROM PRoll_TDSExemption LEFT OUTER JOIN PRoll_EmployeeTDSExemption ON PRoll_TDSExemption.TDSExemptionId = PRoll_EmployeeTDSExemption.TDSExemptionId where PRoll_EmployeeTDSExemption.FinancialYear = '" + FinancialYear.ToString() + "' and (EffectiveFinancialYear='" + FinancialYear.ToString() + "' or EffectiveFinancialYear=0)";
                SmartOfficePayroll_FillDataset(sSelect, "", ds, "");
            }
            finally
            {
                ds.Dispose();
                dtEmployeeTDSExemption.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Deletes one exemption row by its key. An id that matches no row changes nothing.
        /// </summary>
        public void DeleteEmployeeTDSExemption(int EmployeeTDSExemptionId)
        {
            try
            {
                OpenConnection();
                string sDelete = "DELETE  FROM   PRoll_EmployeeTDSExemption  WHERE  EmployeeTDSExemptionId = " + EmployeeTDSExemptionId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(sDelete, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Reports whether the employee's tax declaration for the year is locked. With no lock row
        /// it returns false. Otherwise it returns the IsRelesedLock value, where any nonzero number
        /// counts as true.
        /// </summary>
        public Boolean IsITDeclarationLocked(int EmployeeId, int FinancialYear)
        {
            try
            {
                OpenConnection();
                string sSelect = "Select count(*)  from Proll_ITDeclarationIsRelesedLock where EmployeeId =" + EmployeeId.ToString() + " and FinancialYear =" + FinancialYear.ToString();
                Int32 iCount = SmartOfficePayroll_ExecuteScalarInt(sSelect, "");
                // The count check lets a missing lock row return false without running the second
                // query.
                if (iCount == 0)
                    return false;
                sSelect = "Select IsRelesedLock  from Proll_ITDeclarationIsRelesedLock where EmployeeId =" + EmployeeId.ToString() + " and FinancialYear =" + FinancialYear.ToString();
                Int32 iIsLocked = SmartOfficePayroll_ExecuteScalarInt(sSelect, "");
                // Convert.ToBoolean on an Int32 gives true for any nonzero value, so 0 means
                // unlocked and 1 means locked.
                return Convert.ToBoolean(iIsLocked);


            }
            finally
            {
                CloseConnection();
            }

        }
        /// <summary>
        /// Replaces one month's total deducted tax and carries the change into three tables. It
        /// splits the new total into raw tax and cess, then takes the previously stored month
        /// figures off and puts the new ones on. This applies to the deduction row, the
        /// net-earnings row and the tax-to-date totals.
        /// </summary>
        public void UpdateTDSDeductedAmount(String EmployeeId, String SalaryMonthYear, String TotalTaxDeducted)
        {

           
            // The inputs are normalised before they are built into SQL. Dates become yyyy-MM-dd,
            // the id becomes an integer and the tax becomes a decimal. A value that cannot be
            // parsed throws before any query runs.
            SalaryMonthYear = Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd");
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            TotalTaxDeducted = Convert.ToDecimal(TotalTaxDeducted).ToString();
            decimal CurentMonthRawTax, CurentMonthEducationCess;
            CurentMonthRawTax = decimal.Zero;
            CurentMonthEducationCess = decimal.Zero;



            // The deducted total is treated as raw tax plus the year's cess (3% where none is
            // set), so with 3% raw tax is total / 103 * 100 rounded to two places. For a total of
            // 1030 this gives raw tax 1000.00 and cess 30.00.
            decimal CessPercentage = GetEducationCessPercentage(SalaryMonthYear);
            CurentMonthRawTax = Math.Round((Convert.ToDecimal(TotalTaxDeducted) / (100 + CessPercentage)) * 100, 2);

            // Cess is taken as the remainder rather than computed from raw tax, so raw tax plus
            // cess adds back to the deducted total after rounding. For a total of 1000 at 3%, raw
            // tax is 970.87 and cess is 29.13.
            CurentMonthEducationCess = Math.Round(Convert.ToDecimal(TotalTaxDeducted) - CurentMonthRawTax, 2);
            // Any positive gap left by rounding is added to cess. At 3%, a total of 1000.005 gives
            // raw tax 970.88 and cess 29.12, since Math.Round sends 29.125 to the even digit. That
            // leaves 0.005 over, so the cess becomes 29.125 and the two parts add back to the
            // total.
            decimal Temp = Convert.ToDecimal(Convert.ToDecimal(TotalTaxDeducted)-(CurentMonthRawTax+ CurentMonthEducationCess));
            if (Temp > 0)
                CurentMonthEducationCess = CurentMonthEducationCess + Temp;


            // These are the month's current net earning and total deduction, which already include
            // the old tax amount. If no row is found, both stay 0.
            string sSelect = "SELECT top 1 NetEarning,TotalDeduction from PRoll_EmployeeNetEarnings where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";
            System.Data.DataTable dtNetEarnings = new DataTable();

            SmartOfficePayroll_FillDataTable(sSelect, "", dtNetEarnings, "");
            decimal NetEarning, TotalDeduction;
            NetEarning = decimal.Zero;
            TotalDeduction = decimal.Zero;
            if (dtNetEarnings.Rows.Count > 0)
            {
                NetEarning = Convert.ToDecimal(dtNetEarnings.Rows[0]["NetEarning"]);
                TotalDeduction = Convert.ToDecimal(dtNetEarnings.Rows[0]["TotalDeduction"]);
            }

            decimal NewTaxPaidTillDateRawTax = 0, NewTaxPaidTillDateEduCess = 0;
            decimal TotalTaxDeducted1 = decimal.Zero, TaxPaidTillDateEduCess, TaxPaidTillDateRawTax, CurentMonthRawTax1, CurentMonthEducationCess1;

            System.Data.DataTable dtTDD = new DataTable();

            // The month's existing tax figures are read so the old amount can be backed out of the
            // running totals.
            sSelect = "select TotalTaxDeducted,CurentMonthRawTax, CurentMonthEducationCess  from PRoll_ActualEmployeePF_ESI_PT_Deductions  where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear =#" + SalaryMonthYear + "#  order by SalaryMonthYear asc";

            TotalTaxDeducted1 = SmartOfficePayroll_ExecuteScalarDecimal(sSelect, "");

            SmartOfficePayroll_FillDataTable(sSelect, "", dtTDD, "");
            CurentMonthRawTax1 = decimal.Zero;
            CurentMonthEducationCess1 = decimal.Zero;

            // With no existing deduction row, the old figures stay 0, so the new amounts are added
            // in full.
            if (dtTDD.Rows.Count > 0)
            {
                CurentMonthRawTax1 = Convert.ToDecimal(dtTDD.Rows[0]["CurentMonthRawTax"]);
                CurentMonthEducationCess1 = Convert.ToDecimal(dtTDD.Rows[0]["CurentMonthEducationCess"]);

                TotalTaxDeducted1 = Convert.ToDecimal(dtTDD.Rows[0]["TotalTaxDeducted"]);
            }





            System.Data.DataTable dtTaxComputation = new DataTable();

            // The tax-to-date figures are stored on the computation row for the same payroll
            // month. If no row is found, both start from 0.
            sSelect = "select TaxPaidTillDateRawTax, TaxPaidTillDateEduCess  from PRoll_EmployeeTaxComputation  where EmployeeId in(" + EmployeeId + ") and PayrollMonth =#" + SalaryMonthYear + "#  order by PayrollMonth asc";

            SmartOfficePayroll_FillDataTable(sSelect, "", dtTaxComputation, "");
            TaxPaidTillDateRawTax = decimal.Zero;
            TaxPaidTillDateEduCess = decimal.Zero;
            if (dtTaxComputation.Rows.Count > 0)
            {
                TaxPaidTillDateRawTax = Convert.ToDecimal(dtTaxComputation.Rows[0]["TaxPaidTillDateRawTax"]);
                TaxPaidTillDateEduCess = Convert.ToDecimal(dtTaxComputation.Rows[0]["TaxPaidTillDateEduCess"]);
            }

            // The month's old share is taken out of the running totals and the new share put in.
            // For example, a raw total of 5000 with an old month of 1000 and a new month of 970.87
            // becomes 4970.87.
            NewTaxPaidTillDateEduCess = TaxPaidTillDateEduCess - CurentMonthEducationCess1 + CurentMonthEducationCess;
            NewTaxPaidTillDateRawTax = TaxPaidTillDateRawTax - CurentMonthRawTax1 + CurentMonthRawTax;



            // The deduction moves by the change in tax, and net earning moves the opposite way.
            // Going from 1000 to 1030 raises the total deduction by 30 and lowers net earning by
            // 30.
            TotalDeduction = TotalDeduction- TotalTaxDeducted1+Convert.ToDecimal(TotalTaxDeducted);


            NetEarning = NetEarning + TotalTaxDeducted1 - Convert.ToDecimal(TotalTaxDeducted);


            // The three updates run as separate statements in this order, each keyed by employee
            // and month. A table with no row for that key is left unchanged.
            sSelect = "Update PRoll_ActualEmployeePF_ESI_PT_Deductions set CurentMonthEducationCess = '" + CurentMonthEducationCess + "', CurentMonthRawTax = '" + CurentMonthRawTax + "', TotalTaxDeducted='" + TotalTaxDeducted + "' where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_ExecuteNonQuery(sSelect, "");

            sSelect = "Update PRoll_EmployeeNetEarnings set NetEarning = '" + NetEarning + "', TotalDeduction = '" + TotalDeduction + "' where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_ExecuteNonQuery(sSelect, "");

            sSelect = "Update PRoll_EmployeeTaxComputation set TaxPaidTillDateRawTax = '" + NewTaxPaidTillDateRawTax + "', TaxPaidTillDateEduCess = '" + NewTaxPaidTillDateEduCess + "' where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_ExecuteNonQuery(sSelect, "");

            return;
        }
        /// <summary>
        /// Returns the company-wide HRA setting, where any nonzero value counts as true. When it is
        /// false, GetEmployeeMonthlyRentPaid spreads the yearly rent over the months.
        /// </summary>
        public Boolean IsCalculateHRAMonthly()
        {
            string sSelect = "select IsCalculateHRAMonthly from proll_mastercompany";
            Int32 iIsCalculateHRAMonthly = SmartOfficePayroll_ExecuteScalarOppositeInt(sSelect, "");
            return Convert.ToBoolean(iIsCalculateHRAMonthly);
        }

        /// <summary>
        /// Loads the employee's other-income row for a year. An OtherIncomeId of 0 on the returned
        /// object means no row was found and every other field keeps its default.
        /// </summary>
        public EmployeePOIOtherIncome GetEmployeePOIOtherIncomeDetails(int EmployeeId, int FinancialYear)
        {
            DataSet ds = new DataSet();
            EmployeePOIOtherIncome obj = new EmployeePOIOtherIncome() { OtherIncomeId = 0 };
            try
            {
                OpenConnection();
                String sSelect = "SELECT * FROM   PRoll_EmployeePOIOtherIncome WHERE  FinancialYear=" + FinancialYear.ToString() + " and EmployeeId=" + EmployeeId.ToString();
                SmartOfficePayroll_FillDataset(sSelect, "", ds, "");
                // The connection is closed straight after the fill, and the fields below are read
                // from the in-memory dataset.
                CloseConnection();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // OtherIncomeId, FinancialYear and EmployeeId are narrowed to Int16 and must
                    // fit between -32768 and 32767.
                    obj.OtherIncomeId = Convert.ToInt16(ds.Tables[0].Rows[0]["OtherIncomeId"]);
                    obj.FinancialYear = Convert.ToInt16(ds.Tables[0].Rows[0]["FinancialYear"]);
                    obj.EmployeeId = Convert.ToInt16(ds.Tables[0].Rows[0]["EmployeeId"]);
                    obj.OtherIncome1Name = Convert.ToString(ds.Tables[0].Rows[0]["OtherIncome1Name"]);
                    obj.OtherIncome2Name = Convert.ToString(ds.Tables[0].Rows[0]["OtherIncome2Name"]);
                    // Null income amounts and document flags become 0. Convert.ToString turns a
                    // null name, status, remark or approval into an empty string.
                    obj.OtherIncome1 = ds.Tables[0].Rows[0]["OtherIncome1"] == DBNull.Value ? 0 : Convert.ToDecimal(ds.Tables[0].Rows[0]["OtherIncome1"]);
                    obj.OtherIncome2 = ds.Tables[0].Rows[0]["OtherIncome2"] == DBNull.Value ? 0 : Convert.ToDecimal(ds.Tables[0].Rows[0]["OtherIncome2"]);
                    obj.Status = Convert.ToString(ds.Tables[0].Rows[0]["Status"]);
                    obj.Status1 = Convert.ToString(ds.Tables[0].Rows[0]["Status1"]);
                    obj.Remarks = Convert.ToString(ds.Tables[0].Rows[0]["Remarks"]);
                    obj.Remarks1 = Convert.ToString(ds.Tables[0].Rows[0]["Remarks1"]);
                    obj.Approved = Convert.ToString(ds.Tables[0].Rows[0]["Approved"]);
                    obj.Approved1 = Convert.ToString(ds.Tables[0].Rows[0]["Approved1"]);
                    obj.NoDocument = ds.Tables[0].Rows[0]["NoDocument"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0]["NoDocument"]);
                    obj.NoDocument1 = ds.Tables[0].Rows[0]["NoDocument1"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0]["NoDocument1"]);
                    // IncomeFromHouseProperty and InterestOnHousingLoan are converted without a
                    // null check, so both columns must hold values.
                    obj.IncomeFromHouseProperty = Convert.ToDecimal(ds.Tables[0].Rows[0]["IncomeFromHouseProperty"]);
                    obj.InterestOnHousingLoan = Convert.ToDecimal(ds.Tables[0].Rows[0]["InterestOnHousingLoan"]);




                }



            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return obj;
        }


        #endregion

        #region Private Functions

        #endregion
    }

    #endregion

}
