/*
 * Keeps the salary head records and answers questions about them for the payroll code. Every
 * statement runs through the inherited execute and fill helpers. AddSalaryHead and
 * UpdateSalaryHead follow the same sequence: a name check against other tables through
 * IsValidateName, clearing of the FBP-only flags, duplicate name and print name checks, a flag
 * conflict check, the write, and then KeepBasicHeadInEarning once the connection is closed.
 * UpdateSalaryHead also realigns declared amounts and rewrites formula text when a head is
 * renamed. The readers map one row into a SalaryHead with a default for each null column, and
 * several lookups resolve structure head rows by employee, head and month. Methods that open a
 * connection close it in a finally block; the scalar lookups call the helpers without opening one
 * themselves.
 */
using TorroTec.Models;
using System;
using System.Linq;
using System.Data;
using System.Globalization;


namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Data access for salary heads. Every query is built as SQL text, so each string value goes
    /// through EscapeSqlValue and each numeric string through SqlInteger before it is concatenated.
    /// </summary>
    public class SalaryHeadManagement : DatabaseGlobal
    {
        /// <summary>
        /// Normalizes an integer given as text before it is spliced into SQL. The value is trimmed,
        /// parsed as a 64-bit integer with the invariant culture and printed again. For example "
        /// 042 " becomes "42" and "-7" stays "-7". Input such as "12a" or "1,000" throws
        /// FormatException, a value beyond the long range throws OverflowException, and a null
        /// value throws when Trim is called. Only digits with an optional sign ever reach the
        /// query.
        /// </summary>
        private static string SqlInteger(string value)
        {
            return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks text that callers place between # delimiters as a date literal. Null, or any text
        /// containing '#', throws ArgumentException, because a '#' inside would end the literal
        /// early. Every other value is returned exactly as given, so the date format itself is not
        /// checked here.
        /// </summary>
        private static string SqlDateText(string value)
        {
            if (value == null || value.IndexOf('#') >= 0)
                throw new ArgumentException("Invalid date value.", "value");
            return value;
        }

        /// <summary>
        /// add the new Salary Head
        /// </summary>
        /// <param name="objSalaryHead">specify the all necessary requirement for inserting. Forexample SalaryHeadName,SalaryHeadPrintName,IsStatuory,IsCalcField,IsVariable,IsFBP,IsEarning</param>
        /// <returns>the validation message, or an empty string when the head is saved</returns>
        public string AddSalaryHead(SalaryHead objSalaryHead)
        {
            // Everything from opening the connection to the insert sits in this try. The
            // connection is therefore closed on every exit, including the early return of a
            // validation message and every thrown duplicate or conflict error.
            try
            {
                OpenConnection();

                // A name already used by an additional deduction, additional earning, advance code
                // or expense subcategory comes back as a message, not an exception. Returning here
                // leaves the method before KeepBasicHeadInEarning, which runs only after a
                // completed insert.
                string retmessage = IsValidateName(objSalaryHead.SalaryHeadName);
                if (!string.IsNullOrWhiteSpace(retmessage))
                    return retmessage;



                // A head that is not FBP never keeps the declaration, end-of-period taxable or
                // proof submission flags. They are cleared on the caller's own object before
                // anything is written, so the caller sees the cleared values afterward. Because of
                // this, the conflict check below can only fail for FBP heads.
                if (!objSalaryHead.IsFBP)
                {
                    objSalaryHead.IsAcceptDeclaration = false;
                    objSalaryHead.IsPayRemainingAmountTaxableAtEnd = false;
                    objSalaryHead.IsProfSubmissionRequired = false;
                }

                // Only a positive result counts as a duplicate. The match uses whatever equality
                // the database applies to SalaryHeadName, and the value is escaped before it is
                // quoted.
                string query = "select 1 from PRoll_SalaryHeads where SalaryHeadName= '" + EscapeSqlValue(objSalaryHead.SalaryHeadName) + "'";
                int recexist = this.SmartOfficePayroll_ExecuteScalarInt(query, "");

                if (recexist > 0)
                {
                    throw new Exception("salary head is already exists., 18, 0");
                }

                // The print name must also be unique across all heads. There is no row of its own
                // to exclude on add, so any existing head with this print name blocks the insert.
                string queryp = "select 1 from PRoll_SalaryHeads where SalaryHeadPrintName='" + EscapeSqlValue(objSalaryHead.SalaryHeadPrintName) + "'";
                int recexistp = this.SmartOfficePayroll_ExecuteScalarInt(queryp, "");

                if (recexistp > 0)
                {
                    throw new Exception("salary print name is already exists., 18, 0");
                }


                // Accepting declarations and paying the remaining amount as taxable at the end
                // cannot both be set. Given the clearing above, this exception can only be raised
                // when IsFBP is true.
                if (objSalaryHead.IsAcceptDeclaration && objSalaryHead.IsPayRemainingAmountTaxableAtEnd)
                {
                    throw new Exception("Pay Remaining Amount Taxable at End and Accept Declaration required Cannot be marked checked together., 18, 0");
                }



                // The column list and the value list are paired by position, so a new column needs
                // its value inserted at the same position below. Booleans are written through
                // ToString, which yields True or False. String fields go through EscapeSqlValue
                // and are quoted, while JVID and IsIncludeInCTCEarningB are placed without quotes
                // as numbers.
                string add_SalaryHead = "INSERT INTO PRoll_SalaryHeads " +
                        " ( " +
                        " SalaryHeadName, " +
                        " SalaryHeadPrintName, " +
                        " IsEarning, " +
                        " IsStatuory, " +
                        " IsCalcField,IsVariable,IsFBP,IsShownInPayslip,IsProfSubmissionRequired," +
                        "ApplicableDesignation," +
                    "IsPayInSalaryPayslip," +
                    "IsPayInReimbrusmentPayslip," +
                    "IsPayRemainingAmountTaxableAtEnd," +
                    "FBPType," +
                    "IsAcceptDeclaration," +
                    "IsShowInNetEarningOnly,IsPaidInSalary,ModeOfPayment,DisplayOrderId,IsShowInTotalDeduction , IsShowInGrossRate , JVID,SubCategory  ,IsIncludeInCTCOnly , IsShowInAnnualEarningOnly , IsAllowNegativeValue,IsIncludeInCTCEarningB,IsShowZeroValueInPayslip)" +
                        "  Values (" +
                        " '" + EscapeSqlValue(objSalaryHead.SalaryHeadName) + "', " +
                        " '" + EscapeSqlValue(objSalaryHead.SalaryHeadPrintName) + "', " +
                            " '" + objSalaryHead.IsEarning.ToString() + "', " +
                        " '" + objSalaryHead.IsStatuory.ToString() + "', " +
                        " '" + objSalaryHead.IsCalcField.ToString() + "'" +
                        ",'" + objSalaryHead.IsVariable.ToString() + "'" +
                         ",'" + objSalaryHead.IsFBP.ToString() + "'" +
                         ",'" + objSalaryHead.IsShownInPayslip.ToString() + "'" +
                         ",'" + objSalaryHead.IsProfSubmissionRequired.ToString() + "'" +
                         ",'" + EscapeSqlValue(objSalaryHead.ApplicableDesignation) + "'" +
                         ",'" + objSalaryHead.IsPayInSalaryPayslip.ToString() + "'" +
                         ",'" + objSalaryHead.IsPayInReimbrusmentPayslip.ToString() + "'" +
                         ",'" + objSalaryHead.IsPayRemainingAmountTaxableAtEnd.ToString() + "'" +
                         ",'" + EscapeSqlValue(objSalaryHead.FBPType) + "'" +
                         ",'" + objSalaryHead.IsAcceptDeclaration.ToString() + "'" +
                          ",'" + objSalaryHead.IsShowInNetEarningOnly.ToString() + "'" +
                           ",'" + objSalaryHead.IsPaidInSalary.ToString() + "'" +
                          ",'" + EscapeSqlValue(objSalaryHead.ModeOfPayment) + "'" +
                         ",'" + objSalaryHead.DisplayOrderId.ToString() + "'," +
                         objSalaryHead.IsShowInTotalDeduction.ToString() + " , " + objSalaryHead.IsShowInGrossRate.ToString() + ", " + objSalaryHead.JVID.ToString() + ",'" + EscapeSqlValue(objSalaryHead.SubCategory) + "' , '" + objSalaryHead.IsIncludeInCTCOnly.ToString() + "' , '" + objSalaryHead.IsShowInAnnualEarningOnly.ToString() + "' , '" + objSalaryHead.IsAllowNegativeValue.ToString() + "'," + objSalaryHead.IsIncludeInCTCEarningB.ToString() + "," + objSalaryHead.IsShowZeroValueInPayslip.ToString() + ")";

                // The insert runs only after the name check, both duplicate checks and the
                // conflict check have passed.
                this.SmartOfficePayroll_ExecuteNonQuery(add_SalaryHead, "");
            }
            finally
            {
                CloseConnection();
            }
            // Runs after the finally block has closed the connection, outside the open/close pair
            // used for the insert. Every head that is added is followed by forcing the head with
            // id 1 back to an earning.
            KeepBasicHeadInEarning();
            return "";
        }

        /// <summary>
        /// update the salary head with there details
        /// </summary>
        /// <param name="objSalaryHead">specify the all necessary requirement for update. Forexample SalaryHeadName,SalaryHeadPrintName,IsStatuory,IsCalcField,IsVariable,IsFBP,IsEarning</param>
        /// <returns>the validation message, or an empty string when the head is saved</returns>
        public string UpdateSalaryHead(SalaryHead objSalaryHead)
        {
            // The try/finally scope matches AddSalaryHead. The connection closes on the early
            // message return, on every thrown duplicate or conflict error, and after the formula
            // rewrite.
            try
            {
                OpenConnection();


                // The name is checked against the other tables even when it did not change. An
                // existing head whose name collides with one of them therefore cannot be saved
                // until it is renamed.
                string retmessage = IsValidateName(objSalaryHead.SalaryHeadName);
                if (!string.IsNullOrWhiteSpace(retmessage))
                    return retmessage;

                // The clearing matches AddSalaryHead and happens before the comparison with the
                // stored proof flag below. Switching an FBP head with proof submission on to
                // non-FBP therefore counts as turning proof submission off, and its declared
                // amounts are reset.
                if (!objSalaryHead.IsFBP)
                {
                    objSalaryHead.IsAcceptDeclaration = false;
                    objSalaryHead.IsPayRemainingAmountTaxableAtEnd = false;
                    objSalaryHead.IsProfSubmissionRequired = false;
                }

                // Excluding the head's own SalaryHeadId lets a head keep its current name. Any
                // other head with the same name still blocks the update.
                string query = "select 1 from PRoll_SalaryHeads where SalaryHeadName='" + EscapeSqlValue(objSalaryHead.SalaryHeadName) + "' and SalaryHeadId <> " + objSalaryHead.SalaryHeadId.ToString();
                int recexist = this.SmartOfficePayroll_ExecuteScalarInt(query, "");

                if (recexist > 0)
                {
                    throw new Exception("salary head is already exists., 18, 0");
                }

                // The print name gets the same self-exclusion, so only another head using this
                // print name raises the error.
                string queryp = "select 1 from PRoll_SalaryHeads where SalaryHeadPrintName='" + EscapeSqlValue(objSalaryHead.SalaryHeadPrintName) + "' and SalaryHeadId <> " + objSalaryHead.SalaryHeadId.ToString();
                int recexistp = this.SmartOfficePayroll_ExecuteScalarInt(queryp, "");

                if (recexistp > 0)
                {
                    throw new Exception("salary print name is already exists., 18, 0");
                }


                // Can only fail for FBP heads, since both flags were cleared above for the others.
                if (objSalaryHead.IsAcceptDeclaration && objSalaryHead.IsPayRemainingAmountTaxableAtEnd)
                {
                    throw new Exception("Pay Remaining Amount Taxable at End and Accept Declaration required Cannot be marked checked together., 18, 0");
                }

                bool Isfbp = false;
                bool Isprofsubmissionrequired = false;

                // The stored flags are read before the UPDATE below is issued. Reading them
                // afterward would return the new values and hide any change.
                string query2 = "select IsFBP,IsProfSubmissionRequired,SalaryHeadName from PRoll_SalaryHeads where SalaryHeadId = " + objSalaryHead.SalaryHeadId.ToString();
                string query3 = "select AnnualEntitlement from PRoll_EmployeeFBPDeclaration WHERE  SalaryHeadId = "
                                  + objSalaryHead.SalaryHeadId.ToString();



                // A single scalar value is read here. Each declaration row below takes its own
                // entitlement.
                decimal annualentitlement = SmartOfficePayroll_ExecuteScalarDecimal(query3, "");
                DataTable dtsalaryhead = new DataTable();

                // Only the first row is used. When no row matches the id, both stored flags stay
                // false, so saving with proof submission on is treated as a change and triggers
                // the copy below.
                SmartOfficePayroll_FillDataTable(query2, "", dtsalaryhead, "");

                if (dtsalaryhead.Rows.Count > 0)
                {
                    Isfbp = Convert.ToBoolean(dtsalaryhead.Rows[0]["IsFBP"]);
                    // A null stored proof flag counts as false. IsFBP, by contrast, is converted
                    // directly and must not be null.
                    Isprofsubmissionrequired = dtsalaryhead.Rows[0]["IsProfSubmissionRequired"] != DBNull.Value && Convert.ToBoolean(dtsalaryhead.Rows[0]["IsProfSubmissionRequired"]);
                }

                // Declarations change only when the proof flag actually changes. Turning it on
                // copies each row's AnnualEntitlement into AnnualDeclared for this head. Turning
                // it off resets AnnualDeclared to 0 on every declaration row of the head. Saving
                // with the flag unchanged leaves declared amounts as they are.
                if (Isprofsubmissionrequired != objSalaryHead.IsProfSubmissionRequired)
                {
                    if (objSalaryHead.IsProfSubmissionRequired )
                    {
                        string query4 = "update PRoll_EmployeeFBPDeclaration set AnnualDeclared=AnnualEntitlement  WHERE  SalaryHeadId = "
                                    + objSalaryHead.SalaryHeadId.ToString();


                        SmartOfficePayroll_ExecuteNonQuery(query4, "");

                    }
                    else
                    {
                        string query5 = "  update PRoll_EmployeeFBPDeclaration set AnnualDeclared=0 WHERE  SalaryHeadId ="
                                     + objSalaryHead.SalaryHeadId.ToString();
                        SmartOfficePayroll_ExecuteNonQuery(query5, "");

                    }
                }


                // The current name must be captured before the UPDATE, because the formula rewrite
                // further down compares it with the new name and searches the formulas for the old
                // one.
                string strSalaryHeadName = "select SalaryHeadName from proll_salaryheads where SalaryHeadId="+ objSalaryHead.SalaryHeadId.ToString()+"";
                string salaryHeadName = SmartOfficePayroll_ExecuteScalarString(strSalaryHeadName, "");


                // Sets the same columns as the insert in AddSalaryHead, each taken from the
                // object, so every stored value is replaced by what the caller passed. JVID and
                // IsIncludeInCTCEarningB are again written without quotes, and the row is chosen
                // by SalaryHeadId.
                string update_SalaryHead = "UPDATE PRoll_SalaryHeads SET SalaryHeadName = '" + EscapeSqlValue(objSalaryHead.SalaryHeadName) + "'," +
                        "SalaryHeadPrintName = '" + EscapeSqlValue(objSalaryHead.SalaryHeadPrintName) + "'," +
                        "IsEarning = '" + objSalaryHead.IsEarning.ToString() + "'," +
                        "IsStatuory = '"+ objSalaryHead.IsStatuory.ToString()+"'," +

                        "IsCalcField = '" + objSalaryHead.IsCalcField.ToString() + "'," +

                        "IsVariable='" + objSalaryHead.IsVariable.ToString() + "'," +
                        "IsFBP='" + objSalaryHead.IsFBP.ToString() + "'," +
                "IsShownInPayslip='" + objSalaryHead.IsShownInPayslip.ToString() + "'," +
                "IsProfSubmissionRequired='" + objSalaryHead.IsProfSubmissionRequired.ToString() + "'," +
                "ApplicableDesignation='" + EscapeSqlValue(objSalaryHead.ApplicableDesignation) + "'," +
                "IsPayInSalaryPayslip='" + objSalaryHead.IsPayInSalaryPayslip.ToString() + "'," +
                    "IsPayInReimbrusmentPayslip='" + objSalaryHead.IsPayInReimbrusmentPayslip.ToString() + "'," +
                    "IsPayRemainingAmountTaxableAtEnd='" + objSalaryHead.IsPayRemainingAmountTaxableAtEnd.ToString() + "'," +
                    "  FBPType='" + EscapeSqlValue(objSalaryHead.FBPType) + "'," +
                    "IsAcceptDeclaration='" + objSalaryHead.IsAcceptDeclaration.ToString() + "'," +

                     "  IsShowInNetEarningOnly='" + objSalaryHead.IsShowInNetEarningOnly.ToString() + "'," +
                        "IsPaidInSalary='" + objSalaryHead.IsPaidInSalary.ToString() + "'," +

                                           "ModeOfPayment='" + EscapeSqlValue(objSalaryHead.ModeOfPayment) + "'," +
                                            "DisplayOrderId='" + objSalaryHead.DisplayOrderId.ToString() + "'," +
                    "IsShowInTotalDeduction='" + objSalaryHead.IsShowInTotalDeduction.ToString() + "' " +
                    ",IsShowInGrossRate = '" + objSalaryHead.IsShowInGrossRate.ToString() + "'" +
                    ",JVID = " + objSalaryHead.JVID.ToString() + "" +
                        ",SubCategory='" + EscapeSqlValue(objSalaryHead.SubCategory) + "' " +
                        ",IsIncludeInCTCOnly = '" + objSalaryHead.IsIncludeInCTCOnly.ToString() + "' " +
                         ",IsShowInAnnualEarningOnly = '" + objSalaryHead.IsShowInAnnualEarningOnly.ToString() + "' ," +
                         "IsAllowNegativeValue = '" + objSalaryHead.IsAllowNegativeValue.ToString() + "'" +

                          ",IsIncludeInCTCEarningB=" + objSalaryHead.IsIncludeInCTCEarningB.ToString() + "" +
                        " ,IsShowZeroValueInPayslip=" + objSalaryHead.IsShowZeroValueInPayslip.ToString() + "" +
                "  WHERE " +
                "SalaryHeadId = " + objSalaryHead.SalaryHeadId.ToString();


                this.SmartOfficePayroll_ExecuteNonQuery(update_SalaryHead, "");


                // Every formula row is loaded, even when the name has not changed. The rows are
                // used only inside the rename branch below.
                string strGetAllFormula = "Select * from proll_Formula";

                DataTable dt = new DataTable();
                SmartOfficePayroll_FillDataTable(strGetAllFormula, "", dt, "");

                // The comparison is ordinal and case-sensitive, so a rename that only changes
                // letter case still rewrites the formulas.
                if (salaryHeadName != objSalaryHead.SalaryHeadName)
                {
                    foreach (DataRow dr in dt.Rows)
                    {

                        string strExpression = dr["Expression"].ToString();
                        string strComponent = dr["Component"].ToString();
                        string FormulaId = dr["FormulaId"].ToString();

                        // Formulas refer to a head by the token Component{name}, built from the
                        // head name, not the print name. For example, renaming HRA to House Rent
                        // turns "Component{HRA}*0.4" into "Component{House Rent}*0.4".
                        string oldsalaryheadPrintName = "Component{" + salaryHeadName + "}";
                        string NewPrintName = "Component{" + objSalaryHead.SalaryHeadName + "}";

                        // Replace is ordinal and case-sensitive, and the token includes the
                        // closing brace. Component{HRA2} is therefore not touched when HRA is
                        // renamed, and every occurrence of the old token in both texts is
                        // replaced.
                        string newExpression = strExpression.Replace(oldsalaryheadPrintName, NewPrintName);
                        strComponent = strComponent.Replace(oldsalaryheadPrintName, NewPrintName);

                        // Only rows whose Expression holds the old token are written back. A row
                        // that has the token only in Component keeps its stored Component text.
                        if (strExpression.Contains(oldsalaryheadPrintName))
                        {

                            // FormulaId comes from the row's own text and is spliced in as is,
                            // while the rewritten Expression and Component are escaped. Each
                            // matching formula is updated with its own statement.
                            string strUpdateFormula = "Update proll_Formula set " +
                                "  Expression='" + EscapeSqlValue(newExpression) + "'" +
                                ",Component='" + EscapeSqlValue(strComponent) + "'" +
                                " where FormulaId=" + FormulaId;
                            SmartOfficePayroll_ExecuteNonQuery(strUpdateFormula, "");
                        }
                    }
                }


            }
            finally
            {
                CloseConnection();
            }
            KeepBasicHeadInEarning();
            return "";
        }


        /// <summary>
        /// Sets IsEarning on the head with SalaryHeadId 1 unconditionally. AddSalaryHead and
        /// UpdateSalaryHead call it after every successful save, so that head stays an earning
        /// whatever the form submitted.
        /// </summary>
        public void KeepBasicHeadInEarning()
        {
            string strUpdateBasic = "update proll_Salaryheads set IsEarning=1 where SalaryHeadId=1";
            SmartOfficePayroll_ExecuteNonQuery(strUpdateBasic, "");
        }

        /// <summary>
        /// Returns the first collision found, checking in this order: additional deductions,
        /// additional earnings, advance codes, expense subcategories. The salary head table itself
        /// is not checked here; the callers check it separately.
        /// </summary>
        public string IsValidateName(string Name)
        {
            string query = "Select count(*) from PRoll_AdditionalDeductions where AdditionalDeductionName='" + EscapeSqlValue(Name) + "'";
            int reccheck = this.SmartOfficePayroll_ExecuteScalarInt(query, "");
            if (reccheck > 0)
                return "Duplicate Name. Exists in AdditionalDeduction.";
            query = "Select count(*) from PRoll_AdditionalEarning where AdditionalEarningName='" + EscapeSqlValue(Name) + "'";
            reccheck = this.SmartOfficePayroll_ExecuteScalarInt(query, "");
            if (reccheck > 0)
                return "Duplicate Name. Exists in AdditionalEarning.";

            query = "Select count(*) from PRoll_Advance where AdvanceCode='" + EscapeSqlValue(Name) + "'";
            reccheck = this.SmartOfficePayroll_ExecuteScalarInt(query, "");
            if (reccheck > 0)
                return "Duplicate Name. Exists in Advance.";

            query = "Select count(*) from PRoll_ExpenseSubCategory where ExpenseSubCategory='" + EscapeSqlValue(Name) + "'";
            reccheck = this.SmartOfficePayroll_ExecuteScalarInt(query, "");
            if (reccheck > 0)
                return "Duplicate Name. Exists in ExpenseSubCategory.";


            // Reached only when all four counts are zero, and the empty string tells the callers
            // to go on with the save.
            return "";
        }

        /// <summary>
        /// if the PF is applicable for earning SalaryHead true returns
        /// </summary>
        /// <param name="EmployeeId">specify the Employee Id for searching the SalaryStructureId</param>
        /// <param name="PayrollMonth">specify the PayrollMonth for calculation</param>
        /// <param name="SalaryHeadId">specify the SalaryHeadId for calculation</param>
        /// <returns>true if PF depends on the SalaryHead</returns>
        public bool IsPFApplicable_ForArrearCalculation(string EmployeeId, string PayrollMonth, string SalaryHeadId)
        {
            // First finds which salary structure the employee was paid under in that payroll
            // month. It uses the net earnings row whose PayrollMonth equals the given date
            // exactly. EmployeeId passes through SqlInteger and the month through SqlDateText, so
            // bad input throws before any query runs.
            string query = "select SalaryStructureId from PRoll_EmployeeNetEarnings where EmployeeId=" + SqlInteger(EmployeeId) + " and PayrollMonth=#" + SqlDateText(PayrollMonth) + "#";
            int Id = SmartOfficePayroll_ExecuteScalarInt(query, "");
            // Among the structure's rows for this head, the one with the latest ValidFrom on or
            // before the month decides. With rows starting at months M1 and M2, where M1 < M2 <=
            // PayrollMonth, the M2 row's IsPFDependOn is returned. A row starting after the month
            // is ignored.
            query = "select top 1 IsPFDependOn from PRoll_SalaryStructureHeads where SalaryStructureId=" + Id.ToString() + " and SalaryHeadId=" + SqlInteger(SalaryHeadId) + " and ValidFrom<=#" + SqlDateText(PayrollMonth) + "# order by ValidFrom desc";
            return SmartOfficePayroll_ExecuteScalarBool(query, "");

        }
        //--------------------------------------------------------------------------
        // Function name	: IsESIApplicable_ForArrearCalculation
        // Description		: if the ESIC is applicable for earning SalaryHead true returns
        //--------------------------------------------------------------------------
        public bool IsESIApplicable_ForArrearCalculation(string EmployeeId, string PayrollMonth, string SalaryHeadId)
        {
            // Uses the same two-step lookup as IsPFApplicable_ForArrearCalculation: the structure
            // is found from the net earnings row for that exact month, then the latest structure
            // head row valid by that month is read. The only difference is that it reads
            // IsESICDependOn.
            string query = "select SalaryStructureId from PRoll_EmployeeNetEarnings where EmployeeId=" + SqlInteger(EmployeeId) + " and PayrollMonth=#" + SqlDateText(PayrollMonth) + "#";
            int Id = SmartOfficePayroll_ExecuteScalarInt(query, "");
            query = "select top 1 IsESICDependOn from PRoll_SalaryStructureHeads where SalaryStructureId=" + Id.ToString() + " and SalaryHeadId=" + SqlInteger(SalaryHeadId) + " and ValidFrom<=#" + SqlDateText(PayrollMonth) + "# order by ValidFrom desc";
            return SmartOfficePayroll_ExecuteScalarBool(query, "");

        }

        /// <summary>
        /// get the details for each SalaryHead
        /// </summary>
        /// <param name="SalaryHeadId">specify the SalaryHead Id</param>
        /// <returns>return the particular SalaryHead</returns>
        public SalaryHead GetSalaryHeadDetails(int SalaryHeadId)
        {
            DataSet dsSalaryHead = new DataSet();
            // The caller gets these initializer values when no row has the id, with SalaryHeadId
            // left at 0 to signal that. When a row is found, null columns take the defaults given
            // further down instead. For IsShowInGrossRate and IsShowInTotalDeduction that default
            // is false, not the true set here.
            TorroTec.Models.SalaryHead objSalaryHead = new TorroTec.Models.SalaryHead()
            {
                SalaryHeadId = 0,
                ApplicableDesignation = "All",
                IsProfSubmissionRequired = false,
                IsPaidInSalary = true,
                IsShowInGrossRate = true,
                IsPayInSalaryPayslip = true,
                IsShowInTotalDeduction = true

            };
            try
            {
                OpenConnection();
                string Sp_getSalaryHeadDetails =
                " SELECT * FROM   PRoll_SalaryHeads WHERE SalaryHeadId = " + SalaryHeadId.ToString();

                this.SmartOfficePayroll_FillDataset(Sp_getSalaryHeadDetails, "", dsSalaryHead, "");

                // Only the first row is read; the id selects at most the row for that head.
                if (dsSalaryHead.Tables[0].Rows.Count > 0)
                {

                    // SalaryHeadId goes through Convert.ToInt16, so a stored id above 32767 throws
                    // OverflowException.
                    objSalaryHead.SalaryHeadId = Convert.ToInt16(dsSalaryHead.Tables[0].Rows[0]["SalaryHeadId"]);
                    objSalaryHead.SalaryHeadName = Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["SalaryHeadName"]);
                    objSalaryHead.SalaryHeadPrintName = Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["SalaryHeadPrintName"]);

                    // These four flags, IsFBP and IsShownInPayslip are converted without a null
                    // check. Convert.ToBoolean throws InvalidCastException on DBNull, so these
                    // columns must be filled in every row.
                    objSalaryHead.IsStatuory = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsStatuory"]);
                    objSalaryHead.IsCalcField = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsCalcField"]);
                    objSalaryHead.IsEarning = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsEarning"]);
                    objSalaryHead.IsVariable = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsVariable"]);
                    objSalaryHead.IsFBP = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsFBP"]);
                    // A null ModeOfPayment reads as BankTransfer. A null ApplicableDesignation
                    // reads as All, which matches the initializer.
                    objSalaryHead.ModeOfPayment = dsSalaryHead.Tables[0].Rows[0]["ModeOfPayment"] == DBNull.Value ? "BankTransfer" : Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["ModeOfPayment"]);


                    objSalaryHead.IsShownInPayslip = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShownInPayslip"]);
                    objSalaryHead.IsProfSubmissionRequired = dsSalaryHead.Tables[0].Rows[0]["IsProfSubmissionRequired"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsProfSubmissionRequired"]);
                    objSalaryHead.ApplicableDesignation = dsSalaryHead.Tables[0].Rows[0]["ApplicableDesignation"] == DBNull.Value ? "All" : Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["ApplicableDesignation"]);
                    objSalaryHead.IsShowInTotalDeduction = dsSalaryHead.Tables[0].Rows[0]["IsShowInTotalDeduction"] != DBNull.Value
                        && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowInTotalDeduction"]);


                    // This is the only flag that defaults to true on null. The || short-circuits,
                    // so DBNull gives true and a stored value is converted as is. The flags around
                    // it use && and read null as false.
                    objSalaryHead.IsPayInSalaryPayslip = dsSalaryHead.Tables[0].Rows[0]["IsPayInSalaryPayslip"] == DBNull.Value || Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsPayInSalaryPayslip"]);
                    objSalaryHead.IsPayInReimbrusmentPayslip = dsSalaryHead.Tables[0].Rows[0]["IsPayInReimbrusmentPayslip"] != DBNull.Value &&
                        Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsPayInReimbrusmentPayslip"]);
                    objSalaryHead.IsPayRemainingAmountTaxableAtEnd = dsSalaryHead.Tables[0].Rows[0]["IsPayRemainingAmountTaxableAtEnd"] != DBNull.Value &&
                        Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsPayRemainingAmountTaxableAtEnd"]);
                    // Convert.ToString turns a null FBPType into an empty string instead of
                    // throwing, while SubCategory below gets an explicit empty default.
                    objSalaryHead.FBPType = Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["FBPType"]);

                    objSalaryHead.IsAcceptDeclaration = dsSalaryHead.Tables[0].Rows[0]["IsAcceptDeclaration"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsAcceptDeclaration"]);



                    objSalaryHead.IsShowInNetEarningOnly = dsSalaryHead.Tables[0].Rows[0]["IsShowInNetEarningOnly"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowInNetEarningOnly"]);
                    objSalaryHead.IsPaidInSalary = dsSalaryHead.Tables[0].Rows[0]["IsPaidInSalary"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsPaidInSalary"]);

                    objSalaryHead.IsIncludeInCTCOnly = dsSalaryHead.Tables[0].Rows[0]["IsIncludeInCTCOnly"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsIncludeInCTCOnly"]);
                    objSalaryHead.IsAllowNegativeValue = dsSalaryHead.Tables[0].Rows[0]["IsAllowNegativeValue"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsAllowNegativeValue"]);
                    objSalaryHead.IsShowInAnnualEarningOnly = dsSalaryHead.Tables[0].Rows[0]["IsShowInAnnualEarningOnly"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowInAnnualEarningOnly"]);
                    objSalaryHead.IsShowInGrossRate= dsSalaryHead.Tables[0].Rows[0]["IsShowInGrossRate"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowInGrossRate"]);


                    // Numeric columns fall back to 0 on null. IsIncludeInCTCEarningB is read as a
                    // number, not a bool, and like the others passes through Convert.ToInt16.
                    objSalaryHead.DisplayOrderId = dsSalaryHead.Tables[0].Rows[0]["DisplayOrderId"] != DBNull.Value ? Convert.ToInt16(dsSalaryHead.Tables[0].Rows[0]["DisplayOrderId"]) : 0;

                    objSalaryHead.JVID = dsSalaryHead.Tables[0].Rows[0]["JVID"] != DBNull.Value ? Convert.ToInt16(dsSalaryHead.Tables[0].Rows[0]["JVID"]) : 0;
                    objSalaryHead.SubCategory = dsSalaryHead.Tables[0].Rows[0]["SubCategory"] == DBNull.Value ? "" : Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["SubCategory"]);


                    objSalaryHead.IsAllowNegativeValue = dsSalaryHead.Tables[0].Rows[0]["IsAllowNegativeValue"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsAllowNegativeValue"]);
                    objSalaryHead.IsIncludeInCTCEarningB = dsSalaryHead.Tables[0].Rows[0]["IsIncludeInCTCEarningB"] != DBNull.Value ? Convert.ToInt16(dsSalaryHead.Tables[0].Rows[0]["IsIncludeInCTCEarningB"]) : 0;
                    objSalaryHead.IsShowZeroValueInPayslip = dsSalaryHead.Tables[0].Rows[0]["IsShowZeroValueInPayslip"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowZeroValueInPayslip"]);

                }
            }
            finally
            {
                // The values have already been copied into the model, so disposing the DataSet
                // here does not affect the returned object.
                dsSalaryHead.Dispose();
                CloseConnection();
            }
            return objSalaryHead;
        }

        /// <summary>
        /// Check While Posting Employer PF
        /// IsPayInSalaryPayslip=True
        /// IsShowInTotalDeduction=True
        /// </summary>
        public bool IsIncludeEmployerPF()
        {
            // Counts the head with SalaryHeadId 9 only when it is both paid in the salary payslip
            // and shown in total deductions. The result depends only on those two flags of that
            // one row.
            string strQuery = "select count(*) from proll_SalaryHeads where SalaryHeadId=9 and IsPayInSalaryPayslip=1 and IsShowInTotalDeduction=1";
            return SmartOfficePayroll_ExecuteScalarBool(strQuery, "");
        }

        /// <summary>
        /// return the IsIncludeEmployerESI 
        /// </summary>
        public bool IsIncludeEmployerESI()
        {
            // Performs the check from IsIncludeEmployerPF on the head with SalaryHeadId 10: that
            // head must be both paid in the salary payslip and shown in total deductions.
            string strQuery = "select count(*) from proll_SalaryHeads where SalaryHeadId=10 and IsPayInSalaryPayslip=1 and IsShowInTotalDeduction=1";
            return SmartOfficePayroll_ExecuteScalarBool(strQuery, "");
        }


        public SalaryHead GetSalaryHeadDetailsByName(string SalaryHeadName)
        {
            DataSet dsSalaryHead = new DataSet();
            // The initializer sets fewer defaults than GetSalaryHeadDetails does. This reader also
            // never fills IsShowInGrossRate or SubCategory, so those two keep whatever the model
            // gives them even when a row is found.
            TorroTec.Models.SalaryHead objSalaryHead = new TorroTec.Models.SalaryHead()
            {
                SalaryHeadId = 0,
                ApplicableDesignation = "All",
                IsProfSubmissionRequired = false,
                IsPaidInSalary = true

            };
            try
            {
                OpenConnection();
                string Sp_getSalaryHeadDetails =
                " SELECT * FROM   PRoll_SalaryHeads WHERE SalaryHeadName = '" + EscapeSqlValue(SalaryHeadName) + "'";

                this.SmartOfficePayroll_FillDataset(Sp_getSalaryHeadDetails, "", dsSalaryHead, "");

                // Only the first returned row is read. AddSalaryHead and UpdateSalaryHead refuse
                // duplicate names, so at most one row is expected. Null handling for each column
                // follows GetSalaryHeadDetails.
                if (dsSalaryHead.Tables[0].Rows.Count > 0)
                {

                    objSalaryHead.SalaryHeadId = Convert.ToInt16(dsSalaryHead.Tables[0].Rows[0]["SalaryHeadId"]);
                    objSalaryHead.SalaryHeadName = Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["SalaryHeadName"]);
                    objSalaryHead.SalaryHeadPrintName = Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["SalaryHeadPrintName"]);

                    objSalaryHead.IsStatuory = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsStatuory"]);
                    objSalaryHead.IsCalcField = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsCalcField"]);
                    objSalaryHead.IsEarning = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsEarning"]);
                    objSalaryHead.IsVariable = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsVariable"]);
                    objSalaryHead.IsFBP = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsFBP"]);
                    objSalaryHead.ModeOfPayment = dsSalaryHead.Tables[0].Rows[0]["ModeOfPayment"] == DBNull.Value ? "BankTransfer" : Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["ModeOfPayment"]);


                    objSalaryHead.IsShownInPayslip = Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShownInPayslip"]);
                    objSalaryHead.IsProfSubmissionRequired = dsSalaryHead.Tables[0].Rows[0]["IsProfSubmissionRequired"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsProfSubmissionRequired"]);
                    objSalaryHead.ApplicableDesignation = dsSalaryHead.Tables[0].Rows[0]["ApplicableDesignation"] == DBNull.Value ? "All" : Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["ApplicableDesignation"]);
                    objSalaryHead.IsShowInTotalDeduction = dsSalaryHead.Tables[0].Rows[0]["IsShowInTotalDeduction"] != DBNull.Value
                        && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowInTotalDeduction"]);



                    objSalaryHead.IsIncludeInCTCOnly = dsSalaryHead.Tables[0].Rows[0]["IsIncludeInCTCOnly"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsIncludeInCTCOnly"]);

                    objSalaryHead.IsShowInAnnualEarningOnly = dsSalaryHead.Tables[0].Rows[0]["IsShowInAnnualEarningOnly"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowInAnnualEarningOnly"]);
                    objSalaryHead.IsPayInSalaryPayslip = dsSalaryHead.Tables[0].Rows[0]["IsPayInSalaryPayslip"] == DBNull.Value || Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsPayInSalaryPayslip"]);
                    objSalaryHead.IsPayInReimbrusmentPayslip = dsSalaryHead.Tables[0].Rows[0]["IsPayInReimbrusmentPayslip"] != DBNull.Value &&
                        Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsPayInReimbrusmentPayslip"]);
                    objSalaryHead.IsPayRemainingAmountTaxableAtEnd = dsSalaryHead.Tables[0].Rows[0]["IsPayRemainingAmountTaxableAtEnd"] != DBNull.Value &&
                        Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsPayRemainingAmountTaxableAtEnd"]);
                    objSalaryHead.FBPType = Convert.ToString(dsSalaryHead.Tables[0].Rows[0]["FBPType"]);

                    objSalaryHead.IsAcceptDeclaration = dsSalaryHead.Tables[0].Rows[0]["IsAcceptDeclaration"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsAcceptDeclaration"]);



                    objSalaryHead.IsShowInNetEarningOnly = dsSalaryHead.Tables[0].Rows[0]["IsShowInNetEarningOnly"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowInNetEarningOnly"]);
                    objSalaryHead.IsPaidInSalary = dsSalaryHead.Tables[0].Rows[0]["IsPaidInSalary"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsPaidInSalary"]);

                    objSalaryHead.DisplayOrderId = dsSalaryHead.Tables[0].Rows[0]["DisplayOrderId"] != DBNull.Value ? Convert.ToInt16(dsSalaryHead.Tables[0].Rows[0]["DisplayOrderId"]) : 0;

                    objSalaryHead.JVID = dsSalaryHead.Tables[0].Rows[0]["JVID"] != DBNull.Value ? Convert.ToInt16(dsSalaryHead.Tables[0].Rows[0]["JVID"]) : 0;

                    objSalaryHead.IsIncludeInCTCEarningB = dsSalaryHead.Tables[0].Rows[0]["IsIncludeInCTCEarningB"] != DBNull.Value ? Convert.ToInt16(dsSalaryHead.Tables[0].Rows[0]["IsIncludeInCTCEarningB"]) : 0;
                    objSalaryHead.IsShowZeroValueInPayslip = dsSalaryHead.Tables[0].Rows[0]["IsShowZeroValueInPayslip"] != DBNull.Value && Convert.ToBoolean(dsSalaryHead.Tables[0].Rows[0]["IsShowZeroValueInPayslip"]);


                }
            }
            finally
            {
                dsSalaryHead.Dispose();
                CloseConnection();
            }
            return objSalaryHead;
        }
        /// <summary>
        /// Looks up the id by exact head name. It returns 0 when the helper returns null, and a
        /// found id passes through Convert.ToInt16.
        /// </summary>
        public int GetSalaryHeadIdBySalaryHeadName(string SalaryHeadName)
        {
            int SalaryHeadId = 0;
            string Sp_GetSalaryHeadIdBySalaryHeadName = "select SalaryHeadId from PRoll_SalaryHeads where SalaryHeadName='" + EscapeSqlValue(SalaryHeadName) + "'";
            object obj = this.SmartOfficePayroll_ExecuteScalar(Sp_GetSalaryHeadIdBySalaryHeadName, "");
            if (obj != null)
                SalaryHeadId = Convert.ToInt16(obj);
            return SalaryHeadId;
        }

        /// <summary>
        /// Returns whatever SmartOfficePayroll_ExecuteScalarString gives for the id; the empty
        /// string assigned first is always replaced by that call's result.
        /// </summary>
        public string GetSalaryHeadNameBySalaryHeadId(int SalaryHeadId)
        {
            string SalaryHeadName = "";
            string Sp_GetSalaryHeadIdBySalaryHeadName = "select SalaryHeadName from PRoll_SalaryHeads where SalaryHeadId=" + SalaryHeadId.ToString();
            SalaryHeadName = this.SmartOfficePayroll_ExecuteScalarString(Sp_GetSalaryHeadIdBySalaryHeadName, "");
            return SalaryHeadName;
        }

        /// <summary>
        /// SalaryMonthYear passes through SqlDateText, so a value containing '#' throws before any
        /// query runs. The two ids are ints and are printed directly.
        /// </summary>
        public decimal GetNonTaxableUpperLimitBySalaryHead(int SalaryStructureId, string SalaryMonthYear, int SalaryHeadId)
        {
            // Picks the latest row whose ValidFrom is on or before the month. Rows starting after
            // that date are not considered.
            string strQuery = "select top 1 NonTaxableUpperLimit from PRoll_SalaryStructureHeads where " +
                "SalaryStructureId=" + SalaryStructureId.ToString() +
                " and ValidFrom<=#" + SqlDateText(SalaryMonthYear) +
                "# and SalaryHeadId=" + SalaryHeadId.ToString() +
                " order by ValidFrom desc";
            return SmartOfficePayroll_ExecuteScalarDecimal(strQuery, "");
        }

        /// <summary>
        /// Reads ITComputationPrintName by exact head name. Neither reader above copies this column
        /// into the model.
        /// </summary>
        public string GetSalaryHeadITComputationNameBySalaryHeadName(string SalaryHeadName)
        {
            string strITComputationName = "";
            string Sp_GetSalaryHeadIdBySalaryHeadName = "select ITComputationPrintName from PRoll_SalaryHeads where SalaryHeadName='" + EscapeSqlValue(SalaryHeadName) + "'";
            strITComputationName = this.SmartOfficePayroll_ExecuteScalarString(Sp_GetSalaryHeadIdBySalaryHeadName, "");
            return strITComputationName;
        }

        /// <summary>
        /// SalaryHeadId arrives as text and is normalized by SqlInteger, so a malformed id throws
        /// before the query is built.
        /// </summary>
        public bool IsSalaryHeadFBP(string SalaryHeadId)
        {
            string Sp_GetSalaryHeadIdBySalaryHeadName = "select IsFBP from PRoll_SalaryHeads where SalaryHeadId=" + SqlInteger(SalaryHeadId);
            return this.SmartOfficePayroll_ExecuteScalarBool(Sp_GetSalaryHeadIdBySalaryHeadName, "");
        }

        /// <summary>
        /// Takes the same text id through SqlInteger and reads IsEarning of that single head.
        /// </summary>
        public bool IsSalaryHeadEarning(string SalaryHeadId)
        {
            string Sp_IsSalaryHeadEarning = "select IsEarning from PRoll_SalaryHeads where SalaryHeadId=" + SqlInteger(SalaryHeadId);
            return this.SmartOfficePayroll_ExecuteScalarBool(Sp_IsSalaryHeadEarning, "");
        }

        /// <summary>
        /// The name itself decides first, without case sensitivity: containing "earning" gives
        /// true, then "deduction" gives false, then "nettotal" gives true, tested in that order.
        /// For example, "Total Deductions" returns false and "Earning Deduction" returns true
        /// without any query. The name must not be null, since ToLower is called on it.
        /// </summary>
        public bool IsSalaryHeadEarningByName(string SalaryHeadName)
        {
            if (SalaryHeadName.ToLower().Contains("earning"))
                return true;
            else if (SalaryHeadName.ToLower().Contains("deduction"))
                return false;
            else if (SalaryHeadName.ToLower().Contains("nettotal"))
                return true;

            // An exact salary head name wins over the additional tables, and its IsEarning is
            // returned. Otherwise an additional earning gives true and an additional deduction
            // gives false. A name found in none of the three tables is treated as an earning.
            string Sp_GetEarningBySalaryHead = "select count(*) from PRoll_SalaryHeads where SalaryHeadName='" + EscapeSqlValue(SalaryHeadName) + "'";
            int cnt = this.SmartOfficePayroll_ExecuteScalarInt(Sp_GetEarningBySalaryHead, "");
            if (cnt > 0)
            {
                Sp_GetEarningBySalaryHead = "select IsEarning from PRoll_SalaryHeads where SalaryHeadName='" + EscapeSqlValue(SalaryHeadName) + "'";
                return this.SmartOfficePayroll_ExecuteScalarBool(Sp_GetEarningBySalaryHead, "");
            }
            else
            {
                Sp_GetEarningBySalaryHead = "select count(*) from proll_Additionalearning where AdditionalEarningName='" + EscapeSqlValue(SalaryHeadName) + "'";
                cnt= this.SmartOfficePayroll_ExecuteScalarInt(Sp_GetEarningBySalaryHead, "");
                if (cnt > 0)
                    return true;
                else
                {
                    Sp_GetEarningBySalaryHead = "select count(*) from PRoll_AdditionalDeductions where AdditionalDeductionName='" + EscapeSqlValue(SalaryHeadName) + "'";
                    cnt = this.SmartOfficePayroll_ExecuteScalarInt(Sp_GetEarningBySalaryHead, "");
                    if (cnt > 0)
                        return false;
                    else
                        return true;
                }
            }
        }

        /// <summary>
        /// The text id is normalized by SqlInteger before the flag of that head is read.
        /// </summary>
        public bool IsIncludeInCTCOnly(string SalaryHeadId)
        {
            string Sp_IsIncludeInCTCOnly = "select IsIncludeInCTCOnly from PRoll_SalaryHeads where SalaryHeadId=" + SqlInteger(SalaryHeadId);
            return this.SmartOfficePayroll_ExecuteScalarBool(Sp_IsIncludeInCTCOnly, "");
        }

        /// <summary>
        /// Uses the structure currently assigned to the employee in Employees, not one tied to a
        /// payroll month. The structure head query has no date filter or ordering, so with several
        /// rows for the head, the database decides which IsOpenComponent is read.
        /// </summary>
        public bool IsOpenComponent(int SalaryHeadId,string EmployeeId)
        {
            string strGetSalaryStructureId = "select SalaryStructureId from Employees where  EmployeeId=" + SqlInteger(EmployeeId);
            int SalaryStructureId = SmartOfficePayroll_ExecuteScalarInt(strGetSalaryStructureId, "");
            string strIsIncludeInSalStrucutre = "select IsOpenComponent from PRoll_SalaryStructureHeads where  SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryStructureId=" + SalaryStructureId.ToString();
            return this.SmartOfficePayroll_ExecuteScalarBool(strIsIncludeInSalStrucutre, "");
        }

        /// <summary>
        /// Normalizes the text id with SqlInteger and reads the column as a boolean, although the
        /// readers above treat it as a number.
        /// </summary>
        public bool IsIncludeInCTCEarningB(string SalaryHeadId)
        {
            string Sp_IsIncludeInCTCEarningB = "select IsIncludeInCTCEarningB from PRoll_SalaryHeads where SalaryHeadId=" + SqlInteger(SalaryHeadId);
            return this.SmartOfficePayroll_ExecuteScalarBool(Sp_IsIncludeInCTCEarningB, "");
        }

        /// <summary>
        /// Works like GetSalaryHeadIdBySalaryHeadName, but a head whose IsAcceptDeclaration is not
        /// 1 also yields 0. A result of 0 therefore means either that no head has the name or that
        /// the head does not accept declarations.
        /// </summary>
        public int GetSalaryHeadIdBySalaryHeadNameWithAcceptDeclaration(string SalaryHeadName)
        {
            int SalaryHeadId = 0;
            string Sp_GetSalaryHeadIdBySalaryHeadName = "select SalaryHeadId from PRoll_SalaryHeads where SalaryHeadName='" + EscapeSqlValue(SalaryHeadName) + "' and IsAcceptDeclaration=1";
            object obj = this.SmartOfficePayroll_ExecuteScalar(Sp_GetSalaryHeadIdBySalaryHeadName, "");
            if (obj != null)
                SalaryHeadId = Convert.ToInt16(obj);
            return SalaryHeadId;
        }

        /// <summary>
        /// get the details of all the available 
        /// </summary>
        public DataTable GetSalaryHeads()
        {
            DataSet dsSalaryHeads = new DataSet();
            try
            {
                OpenConnection();
                // BETWEEN is inclusive, so ids 1 through 21 are all left out and only heads from
                // 22 upward are listed.
                string Sp_getSalaryHeads = "SELECT * FROM   PRoll_SalaryHeads where SalaryHeadId not between 1 and 21  ";
                SmartOfficePayroll_FillDataset(Sp_getSalaryHeads, "", dsSalaryHeads, "");
            }
            finally
            {
                // Disposing the DataSet does not clear its tables, so the filled table can still
                // be returned below. If the fill throws, the exception propagates after the
                // connection is closed and nothing is returned.
                dsSalaryHeads.Dispose();
                CloseConnection();
            }
            return dsSalaryHeads.Tables[0];
        }

        public DataTable GetFBPSalaryHeads()
        {
            DataSet dsSalaryHeads = new DataSet();
            try
            {
                OpenConnection();
                // Returns only the SalaryHeadName column, one row for every head flagged as FBP.
                string strquery = "select SalaryHeadName from proll_salaryheads where isfbp=1";
                SmartOfficePayroll_FillDataset(strquery, "", dsSalaryHeads, "");
            }
            finally
            {
                dsSalaryHeads.Dispose();
                CloseConnection();
            }
            return dsSalaryHeads.Tables[0];
        }

        public DataTable GetSalaryHeadsForUpdate()
        {
            DataSet dsSalaryHeads = new DataSet();
            try
            {
                OpenConnection();
                // Excludes just the four listed ids, unlike GetSalaryHeads, which drops the whole
                // range 1 to 21.
                string Sp_getSalaryHeads = "SELECT * FROM   PRoll_SalaryHeads where SalaryHeadId not in (12,13,20,21)  ";
                SmartOfficePayroll_FillDataset(Sp_getSalaryHeads, "", dsSalaryHeads, "");
            }
            finally
            {
                dsSalaryHeads.Dispose();
                CloseConnection();
            }
            return dsSalaryHeads.Tables[0];
        }

        public DataTable GetAllSalaryHeads()
        {
            DataSet dsSalaryHeads = new DataSet();
            try
            {
                OpenConnection();
                // Has no filter, so every head is returned, including the lowest ids.
                string Sp_getSalaryHeads = " SELECT * FROM  PRoll_SalaryHeads ";
                SmartOfficePayroll_FillDataset(Sp_getSalaryHeads, "", dsSalaryHeads, "");
            }
            finally
            {
                dsSalaryHeads.Dispose();
                CloseConnection();
            }
            return dsSalaryHeads.Tables[0];
        }
        public DataTable GetAllSalaryHeadsForImport()
        {
            DataSet dsSalaryHeads = new DataSet();
            try
            {
                OpenConnection();
                // Excludes the nine listed ids and returns earnings and deductions together.
                string Sp_getSalaryHeads = "SELECT * FROM PRoll_SalaryHeads where SalaryHeadId not in(4,5,6,7,8,9,10,16,17)";
                SmartOfficePayroll_FillDataset(Sp_getSalaryHeads, "", dsSalaryHeads, "");
            }
            finally
            {
                dsSalaryHeads.Dispose();
                CloseConnection();
            }
            return dsSalaryHeads.Tables[0];
        }
        public DataTable GetAllEarningSalaryHeadsForImport()
        {
            DataSet dsSalaryHeads = new DataSet();
            try
            {
                OpenConnection();
                // Uses the same exclusion list as GetAllSalaryHeadsForImport, narrowed to heads
                // with IsEarning set.
                string Sp_getSalaryHeads = "SELECT * FROM PRoll_SalaryHeads where SalaryHeadId not in(4,5,6,7,8,9,10,16,17) AND IsEarning=1";
                SmartOfficePayroll_FillDataset(Sp_getSalaryHeads, "", dsSalaryHeads, "");
            }
            finally
            {
                dsSalaryHeads.Dispose();
                CloseConnection();
            }
            return dsSalaryHeads.Tables[0];
        }

        public DataTable GetAllDeductionSalaryHeadsForImport()
        {
            DataSet dsSalaryHeads = new DataSet();
            try
            {
                OpenConnection();
                // Excludes a longer list of ids than the earning import and keeps only heads with
                // IsEarning 0.
                string Sp_getSalaryHeads = " SELECT * FROM   PRoll_SalaryHeads where SalaryHeadId not in (4,5,6,7,8,9,10,12,13,14,16,17,18,19,20,21,22)   " +
                    " and IsEarning=0 ";
                SmartOfficePayroll_FillDataset(Sp_getSalaryHeads, "", dsSalaryHeads, "");
            }
            finally
            {
                dsSalaryHeads.Dispose();
                CloseConnection();
            }
            return dsSalaryHeads.Tables[0];
        }
        /// <summary>
        /// delete the SalaryHead based on the SalaryHeadId 
        /// </summary>
        /// <param name="SalaryHeadId">specify the SalaryHeadId</param>
        /// <returns>no return</returns>
        public void DeleteSalaryHead(int SalaryHeadId)
        {
            try
            {
                OpenConnection();

                // The usage check runs before the id check, so a low-id head that is also used in
                // a structure reports the usage message. Both refusals are thrown as exceptions,
                // and finally closes the connection either way.
                string query = "select 1 from PRoll_SalaryStructureHeads where SalaryHeadId=" + SalaryHeadId.ToString();
                int recexist = this.SmartOfficePayroll_ExecuteScalarInt(query, "");

                if (recexist > 0)
                {
                    throw new Exception("SalaryHead cannot be deleted; it is used in SalaryStructure Heads., 18, 0");
                }

                // Ids up to and including 29 are never deleted; 30 is the lowest id this method
                // removes.
                if (SalaryHeadId <= 29)
                {
                    throw new Exception("Default SalaryHead cannot be deleted., 18, 0");
                }

                string Sp_deleteSalaryHead = "DELETE " +
                " FROM " +
                " PRoll_SalaryHeads " +
                " WHERE " +
                " SalaryHeadId = " + SalaryHeadId.ToString();

                this.SmartOfficePayroll_ExecuteNonQuery(Sp_deleteSalaryHead, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// check if is Manual and CarryForward is checked in SalaryHeads
        /// </summary>
        /// <param name="EmployeeId">specify the employeeid</param>
        /// <param name="SalaryHeadId">specify the salaryheadid</param>
        /// <param name="ValidFrom">specify the date with bankpostingmonth</param>
        /// <returns>return true if the value is 1</returns>
        public bool IsManualAndCarryforward(int EmployeeId, int SalaryHeadId, DateTime ValidFrom)
        {
            int retval = 0;
            try
            {
                OpenConnection();
                // The structure comes from the employee's current SalaryStructureId in Employees.
                string Sp_GetSalaryStructureId = "select SalaryStructureId from Employees where EmployeeId=" + EmployeeId.ToString();
                int SstructureId = this.SmartOfficePayroll_ExecuteScalarInt(Sp_GetSalaryStructureId, "");

                // The date is formatted as yyyy-MM-dd inside # delimiters, and BETWEEN includes
                // both ends, so a date equal to a row's ValidTo still matches. Only the
                // carry-forward flag is tested here; CalcType is not.
                string Sp_getIsManual = "select 1 from PRoll_SalaryStructureHeads where " +
                                    " SalaryStructureId=" + SstructureId.ToString() + " and SalaryHeadId=" + SalaryHeadId.ToString() +
                                    " and #" + ValidFrom.ToString("yyyy-MM-dd") + "# between ValidFrom and ValidTo and IsCarryForwardValueNextMonth='true'";
                int isexist = this.SmartOfficePayroll_ExecuteScalarInt(Sp_getIsManual, "");
                // Only a scalar equal to 1 counts. retval is then turned into a bool, with 1
                // giving true and 0 giving false.
                if (isexist == 1)
                    retval = 1;
                else
                    retval = 0;
            }
            finally
            {
                CloseConnection();
            }
            return Convert.ToBoolean(retval);
        }

        public bool IsManualAndNotCarryforward(int EmployeeId, int SalaryHeadId, DateTime ValidFrom)
        {
            int retval = 0;
            try
            {
                OpenConnection();
                string Sp_GetSalaryStructureId = "select SalaryStructureId from Employees where EmployeeId=" + EmployeeId.ToString();
                int SstructureId = this.SmartOfficePayroll_ExecuteScalarInt(Sp_GetSalaryStructureId, "");

                // Uses the same lookup as IsManualAndCarryforward, but the row must have CalcType
                // 'Manual' and the carry-forward flag is not examined. A manual head that does
                // carry forward therefore also returns true.
                string Sp_getIsManual = "select 1 from PRoll_SalaryStructureHeads where " +
                                    " SalaryStructureId=" + SstructureId.ToString() + " and SalaryHeadId=" + SalaryHeadId.ToString() +
                                    " and CalcType='Manual' and #" + ValidFrom.ToString("yyyy-MM-dd") + "# between ValidFrom and ValidTo";
                int isexist = this.SmartOfficePayroll_ExecuteScalarInt(Sp_getIsManual, "");
                if (isexist == 1)
                    retval = 1;
                else
                    retval = 0;
            }
            finally
            {
                CloseConnection();
            }
            return Convert.ToBoolean(retval);
        }

        public int GetTopFormulaIdBySalaryHeadId(int SalaryHeadId)
        {
            int retval = 0;
            try
            {
                OpenConnection();

                // Looks across every structure that uses the head and returns the FormulaId of the
                // row with the latest ValidTo. string.Format prints the int id directly.
                string Sp_getIsManual = string.Format("select top 1 FormulaId from PRoll_SalaryStructureHeads where SalaryHeadId={0} order by ValidTo desc", SalaryHeadId);
                retval = this.SmartOfficePayroll_ExecuteScalarInt(Sp_getIsManual, "");
                
            }
            finally
            {
                CloseConnection();
            }

            return retval;
        }
    }
}
