/*
 * Upgrades an existing database in place by sending literal SQL through the eTime_ExecuteNonQuery
 * helpers inherited from DatabaseGlobal. One method reshapes the 80D medical-insurance rows of
 * PRoll_TDSExemption for financial year 2020, and it uses a row-count check so that its inserts
 * and follow-up edits run only once. Another method first reads table snapshots and then runs
 * column changes picked by the configured database type, copying old Companies values into new
 * columns for MS Access. A third method has an empty body.
 */
using System;
using System.Linq;
using System.Data;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class LoginDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Each step edits the rows left by the step before, so the order of the statements sets
        /// the final names, caps and subcategories of the 2020 80D rows.
        /// </summary>
        private void UpdateNewSecion80Dchanges()
        {
            // Matches only the old name in year 2020 and gives the row the "below 60" name with
            // its own cap of 25000. A database that no longer has the old name is left unchanged
            // by this step.
            string strSQL = "Update PRoll_TDSExemption set ExemptionName='80D - Medical Insurance Premium for Individual below 60 years',SeprateExemptionLimit=25000 where ExemptionName='80D - Medical Insurance Premium' and EffectiveFinancialYear=2020";
            eTime_ExecuteNonQuery(strSQL, "");

            strSQL = "Update PRoll_TDSExemption set ExemptionName='80D - Mediclaim Premium for Parents below 60 years',SeprateExemptionLimit=25000 where ExemptionName='80D - Mediclaim Premium for Dependents' and EffectiveFinancialYear=2020";
            eTime_ExecuteNonQuery(strSQL, "");

            strSQL = "Update PRoll_TDSExemption set ExemptionName='80D - Preventive Health Care for Dependant Parents below 60 years',SeprateExemptionLimit=5000 where ExemptionName='80D - Preventive Health Care for Dependant Parents' and EffectiveFinancialYear=2020";
            eTime_ExecuteNonQuery(strSQL, "");

            // The guard treats an existing "Parents above 60 years" row as a sign that the block
            // was already applied, and then nothing below runs. The count is not limited to year
            // 2020.
            strSQL = "Select count(*) from PRoll_TDSExemption where ExemptionName='80D - Mediclaim Premium for Parents above 60 years'";
            if (eTime_ExecuteScalarInt(strSQL, "") == 0)
            {
                // Each INSERT ... SELECT with only literals adds one row. The shared category 'E.
                // Medical Inurance Premium' is what lets the update at 56 pick up these rows
                // later.
                strSQL = "insert into PRoll_TDSExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear) select '80D - Mediclaim Premium for Parents above 60 years','50000','E. Medical Inurance Premium','80D_MedicalInsurancePremiumforDependentsAbove60','50000',2020";
                eTime_ExecuteNonQuery(strSQL, "");


                strSQL = "insert into PRoll_TDSExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear) select '80D - Mediclaim Premium for Individual above 60 years','50000','E. Medical Inurance Premium','80D_MedicalInsurancePremiumforIndividualAbove60','50000',2020";
                eTime_ExecuteNonQuery(strSQL, "");


                strSQL = "insert into PRoll_TDSExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear) select '80D - Preventive Health Care for Dependant Parents above 60 years','5000','E. Medical Inurance Premium','80D_PreventiveHealthCareDependantParentsAbove60Years','5000',2020";
                eTime_ExecuteNonQuery(strSQL, "");


                strSQL = "insert into PRoll_TDSExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear) select '80D - Preventive Health Care for Individual above 60 years','5000','E. Medical Inurance Premium','80D_PreventiveHealthCareIndividualAbove60Years','5000',2020";
                eTime_ExecuteNonQuery(strSQL, "");

                strSQL = "insert into PRoll_TDSExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear) select '80D - Preventive Health Care for Individual below 60 years','5000','E. Medical Inurance Premium','80D_PreventiveHealthCareIndividualBelow60Years','5000',2020";
                eTime_ExecuteNonQuery(strSQL, "");


                // Subcategories are assigned by name fragment. For example, both "Medical
                // Insurance Premium for Individual below 60 years" and the inserted "Preventive
                // Health Care for Individual below 60 years" get 80D_Individual_below_60 with a
                // shared cap of 25000.
                strSQL = "update  PRoll_TDSExemption set ExemptionSubCategory='80D_Individual_below_60',ExemptionSubCategoryMaxLimit=25000 where EffectiveFinancialYear=2020 and ExemptionName like '%Individual below 60%'";
                eTime_ExecuteNonQuery(strSQL, "");

                // The pattern matches the two "Individual above 60 years" rows inserted above. The
                // Medical Bills rows are renamed and inserted only at 81 and 84, so they get no
                // subcategory from these updates.
                strSQL = "update  PRoll_TDSExemption set ExemptionSubCategory='80D_Individual_above_60',ExemptionSubCategoryMaxLimit=50000 where EffectiveFinancialYear=2020 and ExemptionName like '%Individual above 60 years%'";
                eTime_ExecuteNonQuery(strSQL, "");

                strSQL = "update  PRoll_TDSExemption set ExemptionSubCategory='80D_Parents_above_60',ExemptionSubCategoryMaxLimit=50000 where EffectiveFinancialYear=2020 and ExemptionName like '%Parents above 60 years%'";
                eTime_ExecuteNonQuery(strSQL, "");

                strSQL = "update  PRoll_TDSExemption set ExemptionSubCategory='80D_Parents_below_60',ExemptionSubCategoryMaxLimit=25000 where EffectiveFinancialYear=2020 and ExemptionName like '%Parents below 60 years%'";
                eTime_ExecuteNonQuery(strSQL, "");

                // Sets a combined cap of 100000 on every 2020 row in the category. This overwrites
                // the 50000 and 5000 MaxExemptionLimit values given by the inserts above.
                strSQL = "update PRoll_TDSExemption set MaxExemptionLimit=100000 where ExemptionCategory='E. Medical Inurance Premium' and EffectiveFinancialYear=2020";
                eTime_ExecuteNonQuery(strSQL, "");

                // Matches by ExcelExemptionCategory instead of by name. The two rows inserted at
                // 25 and 33 therefore get 80D_Parents_above_60 even if their names differ from the
                // LIKE patterns.
                strSQL = "update PRoll_TDSExemption set ExemptionSubCategory='80D_Parents_above_60',ExemptionSubCategoryMaxLimit=50000 where EffectiveFinancialYear=2020 and ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforDependentsAbove60','80D_PreventiveHealthCareDependantParentsAbove60Years')";
                eTime_ExecuteNonQuery(strSQL, "");

                // The renamed row keeps its separate limit of 5000 and the subcategory
                // 80D_Parents_below_60 set at 53.
                strSQL = "update PRoll_TDSExemption set ExemptionName='80D - Preventive Health Care for Dependant Parents' where EffectiveFinancialYear=2020 and ExemptionName='80D - Preventive Health Care for Dependant Parents below 60 years'";
                eTime_ExecuteNonQuery(strSQL, "");

                // Employee claims that point at the row are deleted before the row itself at 68,
                // so no PRoll_EmployeeTDSExemption record is left with a removed id. The =
                // comparison needs the subquery to return at most one id.
                strSQL = "delete from PRoll_EmployeeTDSExemption where TDSExemptionId=(select TDSExemptionId from PRoll_TDSExemption  where EffectiveFinancialYear=2020 and ExemptionName='80D - Preventive Health Care for Dependant Parents above 60 years')";
                eTime_ExecuteNonQuery(strSQL, "");

                strSQL = "delete from PRoll_TDSExemption  where EffectiveFinancialYear=2020 and ExemptionName='80D - Preventive Health Care for Dependant Parents above 60 years'";
                eTime_ExecuteNonQuery(strSQL, "");

                // After this rename and the deletes around it, the individual preventive-care
                // entry is this one generic row, which still carries 80D_Individual_above_60 from
                // 47.
                strSQL = "update PRoll_TDSExemption set ExemptionName='80D - Preventive Health Care for Individual' where EffectiveFinancialYear=2020 and ExemptionName='80D - Preventive Health Care for Individual above 60 years'";
                eTime_ExecuteNonQuery(strSQL, "");

                strSQL = "delete from PRoll_EmployeeTDSExemption where TDSExemptionId=(select TDSExemptionId from PRoll_TDSExemption  where EffectiveFinancialYear=2020 and ExemptionName='80D - Preventive Health Care for Individual below 60 years')";
                eTime_ExecuteNonQuery(strSQL, "");

                strSQL = "delete from PRoll_TDSExemption  where EffectiveFinancialYear=2020 and ExemptionName='80D - Preventive Health Care for Individual below 60 years'";
                eTime_ExecuteNonQuery(strSQL, "");


                // Unlike the inserts above, the limit here is written as a quoted decimal string.
                strSQL = "update PRoll_TDSExemption set SeprateExemptionLimit='50000.00',ExemptionName='80D - Medical Bills - above 60 years - parents' where EffectiveFinancialYear=2020 and ExemptionName='80D - Medical Bills - Very Senior Citizen'";
                eTime_ExecuteNonQuery(strSQL, "");

                // Here the year is given as the string '2020', while the other inserts pass it as
                // a number.
                strSQL = "insert into PRoll_TDSExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear) select '80D - Medical Bills - above 60 years - Individual',50000.00,'E. Medical Inurance Premium','80D_MedicalBillsSeniorCitizenIndividual','100000.00','2020'";
                eTime_ExecuteNonQuery(strSQL, "");

            }
        }

        /// <summary>
        /// The body is empty, so calling it changes nothing.
        /// </summary>
        private void InsertBlackedListedSerialNumber()
        {
        }
        /// <summary>
        /// Companies is read into dt before any ALTER runs. The old column values stay in memory
        /// and can still be copied after those columns are dropped.
        /// </summary>
        private void ChangecolunName()
        {
            DataGridDAL objclsDAL = new DataGridDAL();
            string strSQL = "Select * from companies";
            DataTable dt = new DataTable();
            dt =
            objclsDAL.getDataGridRecordsWithSQL(strSQL, "");
            strSQL = "Select * from Employees";
            DataTable dtemp = new DataTable();
            objclsDAL.getDataGridRecordsWithSQL(strSQL, "");
            strSQL = "Select * from MailDetails";
            DataTable dtmail = new DataTable();
            objclsDAL.getDataGridRecordsWithSQL(strSQL, "");
            strSQL = "Select * from MasterSettings";
            DataTable dtsettings = new DataTable();
            objclsDAL.getDataGridRecordsWithSQL(strSQL, "");
            strSQL = "Select * from Shifts";
            DataTable dtshifts = new DataTable();

            objclsDAL.getDataGridRecordsWithSQL(strSQL, "");
            // Exact text matches choose the branch for "MS Access" and "SQL Server". Oracle is
            // compared in lower case, so any casing of "oracle" matches. Any other value only runs
            // the reads above.
            if (eTimeMate.DatabaseGlobal.DatabaseType == "MS Access")
            {
                // Each old column is dropped and a renamed column is added in its place. The new
                // columns start empty and are filled from the dt snapshot in the loop below.
                strSQL = "ALTER TABLE Companies DROP COLUMN CompanyAddress";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "ALTER TABLE Companies Add  CorrepsodenceAddress Text(200)";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "ALTER TABLE Companies DROP COLUMN CompanyIsVisible";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "ALTER TABLE Companies Add  ShowToAll int";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "ALTER TABLE Companies DROP COLUMN CompanyeMail";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "ALTER TABLE Companies Add  eMailAddress Text(200)";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "ALTER TABLE Companies DROP COLUMN CompanyWebsite";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "ALTER TABLE Companies Add  WebAddress Text(200)";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                // The if applies only to the foreach. The copy runs only when the snapshot still
                // had all four old columns, which skips it on a database that has already been
                // changed.
                if (dt.Columns.Contains("CompanyAddress") && dt.Columns.Contains("CompanyIsVisible") && dt.Columns.Contains("CompanyeMail") && dt.Columns.Contains("CompanyWebsite"))
                foreach (DataRow dr in dt.Rows)
                {
                    string strCompanyID = dr["CompanyId"].ToString();
                    // Single quotes are doubled so the value fits inside a SQL string literal; for
                    // example, St. Mary's Road becomes St. Mary''s Road.
                    string strCompanyAddress = dr["CompanyAddress"].ToString().Replace("'", "''");
                    // A database null becomes the SQL keyword Null without quotes, and other
                    // values are written as plain text because ShowToAll is not quoted in the
                    // statement.
                    string strCompanyIsVisible = dr["CompanyIsVisible"] == DBNull.Value ? "Null" : dr["CompanyIsVisible"].ToString();
                    string strCompanyeMail = dr["CompanyeMail"].ToString().Replace("'", "''");
                    string strCompanyWebsite = dr["CompanyWebsite"].ToString().Replace("'", "''");
                    // The statement copies all four values into the new columns of the same
                    // company. CompanyId is appended without quotes, as a numeric key.
                    strSQL = "Update Companies set " +
                        " CorrepsodenceAddress='" + strCompanyAddress + "'," +
                        "ShowToAll=" + strCompanyIsVisible + "," +
                        "eMailAddress='" + strCompanyeMail + "'," +
                        "WebAddress='" + strCompanyWebsite + "' where CompanyId=" + strCompanyID;
                    eTime_ExecuteNonQueryWithTryCatch(strSQL, "");
                }


            }
            else if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {


                // On SQL Server the only change is a new Form16RDLCName column on
                // Proll_MasterCompany.
                strSQL = "ALTER TABLE Proll_MasterCompany Add Form16RDLCName varchar(50)";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

            }
            else if (eTimeMate.DatabaseGlobal.DatabaseType.ToLower() == "oracle")
            {
                // On Oracle the only change is a new LEAVETYPEID2 column, using Oracle's
                // parenthesised ADD syntax and a Number(10,0) type.
                strSQL = "ALTER TABLE ATTENDANCELOGS ADD (LEAVETYPEID2 Number(10,0))";
                eTime_ExecuteNonQueryWithTryCatch(strSQL, "");
            }
        }
    }

}
