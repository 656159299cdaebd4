/*
 * Copies one financial year's payroll tax settings into the next year and then applies fixed
 * adjustments. There are four private variants: two named for MS Access and two for SQL Server,
 * covering the 2017→2018 and 2018→2019 rollovers. Each copy step asks eTime_ExecuteScalarInt
 * whether target-year rows already exist. If none do, it reads the source-year rows with
 * eTime_FillDataTable and inserts one new row per source row through eTime_ExecuteNonQuery, so a
 * copy happens once and later calls skip it. In three variants each step is guarded on its own and
 * the trailing updates run on every call; in the 2018 Access variant every step sits inside the
 * first exemption check. Each variant ends in a catch-all, so a failure stops that variant and
 * returns to the caller without a result or error.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace ralroNor.Data_Access_Layler
{
    public partial class LoginDAL:eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Access variant of the 2017→2018 rollover. The rebate, slab, standard deduction, PF/ESIC
        /// and update steps are all nested inside the proll_tdsExemption check. Once any 2018
        /// exemption row exists, the whole method does nothing. An exception in any unguarded
        /// statement jumps to the outer catch and skips every later step.
        /// </summary>
        private void UpdateNewFinancialYearValuesMSAccess()
        {
            try
            {
                // dt serves only the exemption copy. Each later section assigns a new DataTable
                // before filling, so each loop works on a table that held no rows from an earlier
                // select.
                DataTable dt = new DataTable();
                string sqlComm = "";

                // A nonzero count means the 2018 exemptions were already copied. If an earlier run
                // failed part-way through the loop, the rows it did insert make this count
                // nonzero, and the rest are never copied on later calls.
                sqlComm = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=2018";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from proll_tdsExemption where EffectiveFinancialYear=2017";
                    // If 2017 has no exemption rows, the loop below does nothing, 2018 stays
                    // empty, and the copy is tried again on the next call.
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        string maxexemptin = "0";
                        string maxexenmptinPer = "0";
                        // A DBNull or empty MaxExemptionOfGross gives a blank string here.
                        // DeductionPercentage is carried over only together with a non-blank
                        // MaxExemptionOfGross; otherwise both are written as "0". Example: a 2017
                        // row with MaxExemptionOfGross empty and DeductionPercentage 50 is copied
                        // with 0 and 0.
                        if (!string.IsNullOrWhiteSpace(dr["MaxExemptionOfGross"].ToString()))
                        {
                            maxexemptin = dr["MaxExemptionOfGross"].ToString();
                            maxexenmptinPer = dr["DeductionPercentage"].ToString();
                        }
                        // Every value is written as a quoted literal. Single quotes in the text
                        // columns are doubled, so a value containing ' becomes '' and the literal
                        // stays closed. Numeric columns go in as their ToString text for the
                        // database to convert. EffectiveFinancialYear is fixed at 2018 rather than
                        // taken from the row.
                        sqlComm = "Insert into proll_tdsExemption" +
                        "(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description" +
                        ")  Values('" + dr["ExemptionName"].ToString().Replace("'", "''") + "','" + dr["SeprateExemptionLimit"].ToString() + "','" + dr["ExemptionCategory"].ToString().Replace("'", "''") + "','" + dr["ExcelExemptionCategory"].ToString().Replace("'", "''") +
                        "','" + dr["MaxExemptionLimit"].ToString() + "','" + 2018 + "','" + maxexenmptinPer + "','" + maxexemptin + "','" + dr["Description"].ToString().Replace("'", "''") + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }

                    // Reached only on a run that passed the exemption check above. The rebate
                    // copy's own count then also skips it when 2018 rebates already exist.
                    sqlComm = "select count(*) from PRoll_TaxRebate where FinancialYear=2018";
                    if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                    {
                        sqlComm = "select * from PRoll_TaxRebate where FinancialYear=2017";
                        dt = new DataTable();
                        eTime_FillDataTable(sqlComm, "", dt, "");
                        foreach (DataRow dr in dt.Rows)
                        {
                            // The rebate bounds and surcharge come from the 2017 row, but
                            // EducationCessPercentage is always written as 4 and the year as 2018,
                            // whatever the source row held.
                            sqlComm = "Insert into PRoll_TaxRebate"+
                            "(RebateAmount,RebateMinTaxableAmount,RebateMaxTaxableAmount,SurchargePercentage,EducationCessPercentage,FinancialYear)"+
                          "    Values('" + dr["RebateAmount"].ToString() + "','" + dr["RebateMinTaxableAmount"].ToString()+
                          "','" + dr["RebateMaxTaxableAmount"].ToString() + "','" + dr["SurchargePercentage"].ToString() +
                          "','" + 4 + "','" + 2018 + "')";
                            eTime_ExecuteNonQuery(sqlComm, "");
                        }
                    }


                    // Same copy pattern for income tax slabs. Only the year column is replaced;
                    // amounts, percentage, Gender and age range are copied as they stand, so the
                    // 10→5 change comes from the update at the end.
                    sqlComm = "select count(*) from PRoll_ITSlab where EffectiveFromFinancialYear=2018";
                    if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                    {
                        sqlComm = "select * from PRoll_ITSlab where EffectiveFromFinancialYear=2017";
                        dt = new DataTable();
                        eTime_FillDataTable(sqlComm, "", dt, "");
                        foreach (DataRow dr in dt.Rows)
                        {
                            sqlComm = "Insert into PRoll_ITSlab"+
                            "(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)"+
                           "   Values('" + 2018 + "','" + dr["Amount_Minium"].ToString() + "','" + dr["Amount_Maxium"].ToString() +
                            "','" + dr["DeductionPercentage"].ToString() + "','" + dr["Gender"].ToString().Replace("'", "''") + "','" + dr["MinAge"].ToString() +
                               "','" + dr["MaxAge"].ToString() + "')";
                            eTime_ExecuteNonQuery(sqlComm, "");
                        }
                    }

                    // Here CREATE TABLE acts as the guard. If PRoll_TDSStanderedDeduction already
                    // exists, the create throws, the catch below discards it, and the 40000 insert
                    // for 2018 is skipped. So that row is written only on the run that creates the
                    // table, using Access types (AutoIncrement key, float amount).
                    try
                    {
                        sqlComm = "CREATE TABLE PRoll_TDSStanderedDeduction (TDSStanderedDeductionId AutoIncrement Not Null, DeductionAmount float, EffectiveFinancialYear int)";
                        eTime_ExecuteNonQuery(sqlComm, "");
                        sqlComm = "Insert into PRoll_TDSStanderedDeduction"+
                               "(DeductionAmount,EffectiveFinancialYear)"+
                              "    Values('" + 40000 + "','" + 2018 + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                    catch (Exception ex) { }


                    // This step has its own try, so a failure here does not stop the updates after
                    // it. The row is recognised only by its EffectiveFrom timestamp; if one
                    // exists, nothing is inserted, even if its rates differ from the literals
                    // below.
                    try
                    {
                        sqlComm = "Select count(*) from PRoll_PF_ESICRates where EffectiveFrom='2018-06-01 00:00:00'";
                        if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                        {
                            // Inserts one row of fixed literal rates using INSERT ... SELECT with
                            // no FROM clause. The values match the column list by position, so
                            // adding or reordering a column means changing both lists together.
                            sqlComm = "INSERT INTO PRoll_PF_ESICRates(EffectiveFrom, PF_EmployeePercentage, PF_EmployeeCutOff, IsApplySpecialCutOff, SpecialCutOff, PF_Employeer_PensionfundPercentage, PF_Employeer_RemainingPercentage, AccNo2Percentage, AccNo2MinCharges, AccNo21Percentage, AccNo21MinCharges, AccNo22MinCharges, AccNo22Percentage, IsRestrictEmployeerShare, IsRestrictEmployeeShare, ESIC_EmployeePercentage, ESIC_EmployeerPercentage, ESIC_CutOff, GratuityPercentage, GratuityMinServiceCompleted, Gratuity_CutOff, GratuityDisbursementFormulaId, LeaveEncashmentFormulaId) SELECT  '2018-06-01 00:00:00', 12, 15000, 0, 0, 8.33, 3.67, 0.5, 500, 0.5, 0, 0, 0, 1, 1, 1.75, 4.75, 21000, 4, 5, 0, 0, 0";
                            eTime_ExecuteNonQuery(sqlComm, "");
                        }
                    }
                    catch (Exception ex) { }

                    // Unlike the other updates, this one has no year filter: it sets the limit to
                    // 0 on every PRoll_Sec10ExemptionLimit row with TDSRefId 13 or 14.
                    sqlComm = "update PRoll_Sec10ExemptionLimit set ExemptionLimit=0 where TDSRefId in (13,14)";
                    eTime_ExecuteNonQuery(sqlComm, "");

                    // Matches ExemptionName exactly, so a row whose name differs even in spacing
                    // keeps its copied limit. Because the value set is a constant, running this
                    // again leaves the same result.
                    sqlComm = "update proll_tdsExemption set SeprateExemptionLimit=50000 where ExemptionName='80D - Medical Insurance Premium' and EffectiveFinancialYear=2018";
                    eTime_ExecuteNonQuery(sqlComm, "");

                    sqlComm = "update proll_tdsExemption set SeprateExemptionLimit=100000 where ExemptionName='80DDB - Expense for Medical Treatment' and EffectiveFinancialYear=2018";
                    eTime_ExecuteNonQuery(sqlComm, "");
                    // Runs after the slab copy so the new 2018 rows exist. Example: a copied slab
                    // at 10 becomes 5, and one at 20 is untouched. After one run no 2018 slab at
                    // 10 remains, so later runs change nothing.
                    sqlComm = "update PRoll_ITSlab set DeductionPercentage=5 where DeductionPercentage=10 and EffectiveFromFinancialYear=2018";
                    eTime_ExecuteNonQuery(sqlComm, "");
                }
            }
            catch(Exception ex)
            {
                
            }
        }

        /// <summary>
        /// SQL Server variant of the 2017→2018 rollover. Only the exemption copy is gated by the
        /// first count. The rebate, slab, standard deduction, PF/ESIC and update steps are reached
        /// on every call and rely on their own checks or on being repeatable. An exception outside
        /// the inner tries jumps to the outer catch and skips all later steps.
        /// </summary>
        private void UpdateNewFinancialYearValuesSQLServer()
        {
            try
            {
                DataTable dt = new DataTable();
                // A nonzero count skips only the exemption copy; execution continues to the rebate
                // step either way.
                string sqlComm = "select count(*) from proll_tdsExemption where EffectiveFinancialYear='2018'";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from proll_tdsExemption where EffectiveFinancialYear='2017'";
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        string maxexemptin = "0";
                        string maxexenmptinPer = "0";
                        // Same rule as the Access variant: DeductionPercentage is carried only
                        // when MaxExemptionOfGross is non-blank; otherwise both are written as 0.
                        if (!string.IsNullOrWhiteSpace(dr["MaxExemptionOfGross"].ToString()))
                        {
                            maxexemptin = dr["MaxExemptionOfGross"].ToString();
                            maxexenmptinPer = dr["DeductionPercentage"].ToString();
                        }
                        sqlComm = "Insert into proll_tdsExemption" +
                        "(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description" +
                        ")  Values('" + dr["ExemptionName"].ToString().Replace("'", "''") + "','" + dr["SeprateExemptionLimit"].ToString() + "','" + dr["ExemptionCategory"].ToString().Replace("'", "''") + "','" + dr["ExcelExemptionCategory"].ToString().Replace("'", "''") +
                        "','" + dr["MaxExemptionLimit"].ToString() + "','" + 2018 + "','" + maxexenmptinPer + "','" + maxexemptin + "','" + dr["Description"].ToString().Replace("'", "''") + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }

                // This check runs on every call, not only on a call that just copied exemptions,
                // so rebates are copied even when the exemptions were copied earlier.
                sqlComm = "select count(*) from PRoll_TaxRebate where FinancialYear=2018";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from PRoll_TaxRebate where FinancialYear='2017'";
                    dt = new DataTable();
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        // As in the Access variant, the cess percentage is fixed at 4 and the year
                        // at 2018; the other four values come from the 2017 row.
                        sqlComm = "Insert into PRoll_TaxRebate"+
                        "(RebateAmount,RebateMinTaxableAmount,RebateMaxTaxableAmount,SurchargePercentage,EducationCessPercentage,FinancialYear)"+
                      "    Values('" + dr["RebateAmount"].ToString() + "','" + dr["RebateMinTaxableAmount"].ToString()+
                      "','" + dr["RebateMaxTaxableAmount"].ToString() + "','" + dr["SurchargePercentage"].ToString() + 
                      "','" + 4 + "','" + 2018 + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }


                // Slab copy runs on every call behind its own count. The 10→5 update at the end of
                // this method depends on these rows already being in place.
                sqlComm = "select count(*) from PRoll_ITSlab where EffectiveFromFinancialYear=2018";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from PRoll_ITSlab where EffectiveFromFinancialYear='2017'";
                    dt = new DataTable();
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        sqlComm = "Insert into PRoll_ITSlab"+
                        "(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)"+
                       "   Values('" + 2018 + "','" + dr["Amount_Minium"].ToString() + "','" + dr["Amount_Maxium"].ToString() +
                        "','" + dr["DeductionPercentage"].ToString() + "','" + dr["Gender"].ToString().Replace("'", "''") + "','" + dr["MinAge"].ToString() +
                           "','" + dr["MaxAge"].ToString() + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }


                try
                {
                    // As in the Access variant, a create that fails on an existing table sends
                    // control to the catch, so the 40000 insert is skipped. Decimal(10,0) has
                    // scale 0, so the amount column holds whole numbers only.
                    sqlComm = "CREATE TABLE dbo.PRoll_TDSStanderedDeduction (TDSStanderedDeductionId int Identity(1,1), DeductionAmount Decimal(10,0), EffectiveFinancialYear int)";
                    eTime_ExecuteNonQuery(sqlComm, "");
                    sqlComm = "Insert into PRoll_TDSStanderedDeduction"+
                           "(DeductionAmount,EffectiveFinancialYear)"+
                          "    Values('" + 40000 + "','" + 2018 + "')";
                    eTime_ExecuteNonQuery(sqlComm, "");
                }
                catch (Exception ex) { }

                // Separate try, so a failed PF/ESIC insert does not skip the updates below. The
                // EffectiveFrom timestamp alone decides whether the fixed-rate row is already
                // present.
                try
                {
                    sqlComm = "Select count(*) from PRoll_PF_ESICRates where EffectiveFrom='2018-06-01 00:00:00'";
                    if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                    {
                        sqlComm = "INSERT INTO PRoll_PF_ESICRates(EffectiveFrom, PF_EmployeePercentage, PF_EmployeeCutOff, IsApplySpecialCutOff, SpecialCutOff, PF_Employeer_PensionfundPercentage, PF_Employeer_RemainingPercentage, AccNo2Percentage, AccNo2MinCharges, AccNo21Percentage, AccNo21MinCharges, AccNo22MinCharges, AccNo22Percentage, IsRestrictEmployeerShare, IsRestrictEmployeeShare, ESIC_EmployeePercentage, ESIC_EmployeerPercentage, ESIC_CutOff, GratuityPercentage, GratuityMinServiceCompleted, Gratuity_CutOff, GratuityDisbursementFormulaId, LeaveEncashmentFormulaId) SELECT  '2018-06-01 00:00:00', 12, 15000, 0, 0, 8.33, 3.67, 0.5, 500, 0.5, 0, 0, 0, 1, 1, 1.75, 4.75, 21000, 4, 5, 0, 0, 0";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }
                catch (Exception ex) { }

                // Runs on every call with no year filter; setting a constant 0 makes repeated runs
                // end in the same state.
                sqlComm = "update PRoll_Sec10ExemptionLimit set ExemptionLimit=0 where TDSRefId in (13,14)";
                eTime_ExecuteNonQuery(sqlComm, "");

                sqlComm = "update proll_tdsExemption set SeprateExemptionLimit=50000 where ExemptionName='80D - Medical Insurance Premium' and EffectiveFinancialYear=2018";
                eTime_ExecuteNonQuery(sqlComm, "");

                sqlComm = "update proll_tdsExemption set SeprateExemptionLimit=100000 where ExemptionName='80DDB - Expense for Medical Treatment' and EffectiveFinancialYear=2018";
                eTime_ExecuteNonQuery(sqlComm, "");
                // Touches only 2018 slabs still at 10; after the first run none remain, so
                // repeated calls change nothing.
                sqlComm = "update PRoll_ITSlab set DeductionPercentage=5 where DeductionPercentage=10 and EffectiveFromFinancialYear=2018";
                eTime_ExecuteNonQuery(sqlComm, "");
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Access variant of the 2018→2019 rollover, with each copy guarded on its own count, as in
        /// the SQL Server methods. It expects PRoll_TDSStanderedDeduction to exist already. If the
        /// count on that table fails, the outer catch ends the method and the four updates after it
        /// are skipped.
        /// </summary>
        private void UpdateNewFinancialYearValuesMSAccess_2019()
        {
            try
            {
                DataTable dt = new DataTable();
                string sqlComm = "";

                // Guards only the exemption copy; the steps after it run whether or not 2019
                // exemptions already exist.
                sqlComm = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=2019";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from proll_tdsExemption where EffectiveFinancialYear=2018";
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        string maxexemptin = "0";
                        string maxexenmptinPer = "0";
                        // Same rule as the 2018 rollover: the source DeductionPercentage is kept
                        // only when MaxExemptionOfGross is non-blank; otherwise both become 0.
                        if (!string.IsNullOrWhiteSpace(dr["MaxExemptionOfGross"].ToString()))
                        {
                            maxexemptin = dr["MaxExemptionOfGross"].ToString();
                            maxexenmptinPer = dr["DeductionPercentage"].ToString();
                        }
                        sqlComm = "Insert into proll_tdsExemption" +
                        "(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description" +
                        ")  Values('" + dr["ExemptionName"].ToString().Replace("'", "''") + "','" + dr["SeprateExemptionLimit"].ToString() + "','" + dr["ExemptionCategory"].ToString().Replace("'", "''") + "','" + dr["ExcelExemptionCategory"].ToString().Replace("'", "''") +
                        "','" + dr["MaxExemptionLimit"].ToString() + "','" + 2019 + "','" + maxexenmptinPer + "','" + maxexemptin + "','" + dr["Description"].ToString().Replace("'", "''") + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }

                sqlComm = "select count(*) from PRoll_TaxRebate where FinancialYear=2019";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from PRoll_TaxRebate where FinancialYear=2018";
                    dt = new DataTable();
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Rebate values are not copied from 2018. Each new row gets RebateAmount
                        // 12500, RebateMinTaxableAmount 0, RebateMaxTaxableAmount 500000 and cess
                        // 4; only SurchargePercentage comes from the source row. Example: two 2018
                        // rebate rows produce two 2019 rows that differ only in surcharge.
                        sqlComm = "Insert into PRoll_TaxRebate" +
                        "(RebateAmount,RebateMinTaxableAmount,RebateMaxTaxableAmount,SurchargePercentage,EducationCessPercentage,FinancialYear)" +
                      "    Values('12500','0'" +
                      ",'500000','" + dr["SurchargePercentage"].ToString() +
                      "','" + 4 + "','" + 2019 + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }


                sqlComm = "select count(*) from PRoll_ITSlab where EffectiveFromFinancialYear=2019";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    // The 2019 slabs start as exact copies of the 2018 slabs. The update at the
                    // end then changes any at 10 to 5.
                    sqlComm = "select * from PRoll_ITSlab where EffectiveFromFinancialYear=2018";
                    dt = new DataTable();
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        sqlComm = "Insert into PRoll_ITSlab" +
                        "(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)" +
                       "   Values('" + 2019 + "','" + dr["Amount_Minium"].ToString() + "','" + dr["Amount_Maxium"].ToString() +
                        "','" + dr["DeductionPercentage"].ToString() + "','" + dr["Gender"].ToString().Replace("'", "''") + "','" + dr["MinAge"].ToString() +
                           "','" + dr["MaxAge"].ToString() + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }

                // Guarded by a count rather than a failing CREATE, so the 50000 row for 2019 is
                // inserted once on a table that already exists, and never twice.
                sqlComm = "select count(*) from PRoll_TDSStanderedDeduction where EffectiveFinancialYear=2019";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "Insert into PRoll_TDSStanderedDeduction" +
                               "(DeductionAmount,EffectiveFinancialYear)" +
                              "    Values('" + 50000 + "','" + 2019 + "')";
                    eTime_ExecuteNonQuery(sqlComm, "");
                }

                // Same unfiltered update as in the 2018 rollover; running it again keeps both
                // limits at 0.
                sqlComm = "update PRoll_Sec10ExemptionLimit set ExemptionLimit=0 where TDSRefId in (13,14)";
                eTime_ExecuteNonQuery(sqlComm, "");

                // Targets only 2019 rows; the 2018 rows keep whatever limit they already had.
                sqlComm = "update proll_tdsExemption set SeprateExemptionLimit=50000 where ExemptionName='80D - Medical Insurance Premium' and EffectiveFinancialYear=2019";
                eTime_ExecuteNonQuery(sqlComm, "");

                sqlComm = "update proll_tdsExemption set SeprateExemptionLimit=100000 where ExemptionName='80DDB - Expense for Medical Treatment' and EffectiveFinancialYear=2019";
                eTime_ExecuteNonQuery(sqlComm, "");
                // Applies to the slabs copied above: a 2019 slab at 10 becomes 5, and repeated
                // runs find nothing left to change.
                sqlComm = "update PRoll_ITSlab set DeductionPercentage=5 where DeductionPercentage=10 and EffectiveFromFinancialYear=2019";
                eTime_ExecuteNonQuery(sqlComm, "");
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// SQL Server variant of the 2018→2019 rollover. It follows the same guarded copies as the
        /// Access 2019 method. Before the standard deduction insert, it drops and re-adds the id
        /// column of PRoll_TDSStanderedDeduction on every call. A failure in any statement run
        /// through eTime_ExecuteNonQuery or eTime_ExecuteScalarInt ends the method through the
        /// outer catch.
        /// </summary>
        private void UpdateNewFinancialYearValuesSQLServer_2019()
        {
            try
            {
                DataTable dt = new DataTable();
                string sqlComm = "select count(*) from proll_tdsExemption where EffectiveFinancialYear='2019'";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from proll_tdsExemption where EffectiveFinancialYear='2018'";
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        string maxexemptin = "0";
                        string maxexenmptinPer = "0";
                        // Same carry-over rule as the other variants: both values come from the
                        // source row only when MaxExemptionOfGross is non-blank; otherwise both
                        // are 0.
                        if (!string.IsNullOrWhiteSpace(dr["MaxExemptionOfGross"].ToString()))
                        {
                            maxexemptin = dr["MaxExemptionOfGross"].ToString();
                            maxexenmptinPer = dr["DeductionPercentage"].ToString();
                        }
                        sqlComm = "Insert into proll_tdsExemption" +
                        "(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description" +
                        ")  Values('" + dr["ExemptionName"].ToString().Replace("'", "''") + "','" + dr["SeprateExemptionLimit"].ToString() + "','" + dr["ExemptionCategory"].ToString().Replace("'", "''") + "','" + dr["ExcelExemptionCategory"].ToString().Replace("'", "''") +
                        "','" + dr["MaxExemptionLimit"].ToString() + "','" + 2019 + "','" + maxexenmptinPer + "','" + maxexemptin + "','" + dr["Description"].ToString().Replace("'", "''") + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }

                sqlComm = "select count(*) from PRoll_TaxRebate where FinancialYear=2019";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from PRoll_TaxRebate where FinancialYear='2018'";
                    dt = new DataTable();
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Same fixed rebate literals as the Access 2019 variant: 12500, 0, 500000
                        // and cess 4. Only the surcharge is taken from each 2018 row.
                        sqlComm = "Insert into PRoll_TaxRebate" +
                        "(RebateAmount,RebateMinTaxableAmount,RebateMaxTaxableAmount,SurchargePercentage,EducationCessPercentage,FinancialYear)" +
                      "    Values('12500','0'" +
                      ",'500000','" + dr["SurchargePercentage"].ToString() +
                      "','" + 4 + "','" + 2019 + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }


                sqlComm = "select count(*) from PRoll_ITSlab where EffectiveFromFinancialYear=2019";
                if (eTime_ExecuteScalarInt(sqlComm, "") == 0)
                {
                    sqlComm = "select * from PRoll_ITSlab where EffectiveFromFinancialYear='2018'";
                    dt = new DataTable();
                    eTime_FillDataTable(sqlComm, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        sqlComm = "Insert into PRoll_ITSlab" +
                        "(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)" +
                       "   Values('" + 2019 + "','" + dr["Amount_Minium"].ToString() + "','" + dr["Amount_Maxium"].ToString() +
                        "','" + dr["DeductionPercentage"].ToString() + "','" + dr["Gender"].ToString().Replace("'", "''") + "','" + dr["MinAge"].ToString() +
                           "','" + dr["MaxAge"].ToString() + "')";
                        eTime_ExecuteNonQuery(sqlComm, "");
                    }
                }


                // The count is read first and kept in count. The ALTER statements between here and
                // the insert change only the id column, not which 2019 rows exist.
                sqlComm = "select count(*) from PRoll_TDSStanderedDeduction where EffectiveFinancialYear=2019";
                int count = eTime_ExecuteScalarInt(sqlComm, "");

                // These two statements run on every call and go through
                // eTime_ExecuteNonQueryWithTryCatch rather than eTime_ExecuteNonQuery. Adding an
                // IDENTITY column to a table that already has rows makes SQL Server assign numbers
                // to those rows, so existing TDSStanderedDeductionId values can be renumbered on
                // each run.
                sqlComm = "ALTER TABLE PRoll_TDSStanderedDeduction DROP COLUMN TDSStanderedDeductionId";
                eTime_ExecuteNonQueryWithTryCatch(sqlComm, "");
                sqlComm = "ALTER TABLE PRoll_TDSStanderedDeduction ADD TDSStanderedDeductionId INT IDENTITY(1,1)";
                eTime_ExecuteNonQueryWithTryCatch(sqlComm, "");

                // Inserts the 50000 row for 2019 only when none existed on entry, after the id
                // column has been re-added as IDENTITY, so the id is generated for the new row.
                if (count == 0)
                {
                    sqlComm = "Insert into PRoll_TDSStanderedDeduction" +
                              "(DeductionAmount,EffectiveFinancialYear)" +
                              "    Values('" + 50000 + "','" + 2019 + "')";
                    eTime_ExecuteNonQuery(sqlComm, "");
                }

                // Unfiltered by year and repeated on every call; the constant 0 keeps the result
                // stable.
                sqlComm = "update PRoll_Sec10ExemptionLimit set ExemptionLimit=0 where TDSRefId in (13,14)";
                eTime_ExecuteNonQuery(sqlComm, "");

                sqlComm = "update proll_tdsExemption set SeprateExemptionLimit=50000 where ExemptionName='80D - Medical Insurance Premium' and EffectiveFinancialYear=2019";
                eTime_ExecuteNonQuery(sqlComm, "");

                sqlComm = "update proll_tdsExemption set SeprateExemptionLimit=100000 where ExemptionName='80DDB - Expense for Medical Treatment' and EffectiveFinancialYear=2019";
                eTime_ExecuteNonQuery(sqlComm, "");
                // Changes only 2019 slabs still at 10 to 5; once applied, later calls match no
                // rows.
                sqlComm = "update PRoll_ITSlab set DeductionPercentage=5 where DeductionPercentage=10 and EffectiveFromFinancialYear=2019";
                eTime_ExecuteNonQuery(sqlComm, "");
            }
            catch (Exception ex)
            {

            }
        }
    }
}
