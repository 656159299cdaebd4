/*
 * Reads and writes the payroll tables behind Form 24Q challans: challan rows in
 * Proll_Form24QChallanDetails, employee-to-challan links in Proll_Form24QChallanEmployees, a
 * single settings row in Proll_Form24QChallanSettings, and filed returns in proll_Form24QReturns.
 * Every statement is built as a SQL string before it reaches one of the inherited
 * SmartOfficePayroll_ helpers: dates become #yyyy-MM-dd# literals, free text goes through the
 * inherited EscapeSqlValue inside single quotes, and string ids are normalized by SqlId. Most
 * methods open the base class connection themselves and close it in a finally block, so callers
 * never open or close it. The employee pickers first read the link table to build an IN or NOT IN
 * list and then query the monthly deductions table with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using System.Globalization;
using System.Web.Security;
using TorroTec.Models;


namespace TorroTec.DataAccessLayer
{
   /// <summary>
   /// Declares no fields of its own. All state sits in the connection managed by DatabaseGlobal,
   /// which each public method opens and closes around its own statements. Two methods can
   /// therefore run one after another on the same instance without any setup between them.
   /// </summary>
   public class Form24QChallanDetailsManagement : DatabaseGlobal
    {
        #region "Invokes"
        /// <summary>
        /// Turns an id received as text into canonical integer text before it is spliced unquoted
        /// into a WHERE clause, so only a value that parses as an Int32 can reach the SQL.
        /// </summary>
        private static string SqlId(string value)
        {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 0042 "
            // becomes "42" and "-3" stays "-3". "12a" throws FormatException, a value above
            // Int32.MaxValue throws OverflowException, and null throws ArgumentNullException, all
            // before any query runs.
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Guards date text that callers pass as a string and that is then wrapped in #...#
        /// delimiters. Only a '#' causes rejection; any other text, including null, is returned
        /// unchanged, and parsing it is left to the database.
        /// </summary>
        private static string SqlDate(string value)
        {
            // A '#' inside the value would close the date literal early, so such input fails here
            // with ArgumentException instead of producing a different statement.
            if (value != null && value.IndexOf('#') >= 0)
                throw new ArgumentException("Invalid date value.", "value");
            return value;
        }

        /// <summary>
        /// Inserts one challan row from the model. The three kinds of value are each written
        /// differently: dates as #yyyy-MM-dd# literals, text through EscapeSqlValue inside single
        /// quotes, and decimals concatenated inside quotes, except AmtwithInterestPenaltityOther,
        /// which goes in as a bare number.
        /// </summary>
        public void AddForm24QChallanDetails(TorroTec.Models.Form24QChallanDetails objForm24QChallanDetails)
        {
            try
            {
                // The connection is opened before the statement is built, and any exception from
                // building or executing it reaches the caller after the finally block has closed
                // the connection.
                this.OpenConnection();
                
                    // The column list and the VALUES list are matched by position only. A new
                    // column has to be added at the same place in both lists, or values will land
                    // in the wrong columns. Form24QChallanDetailsId is not listed, so this
                    // statement never supplies the row's id.
                    string sCommandString = "INSERT INTO Proll_Form24QChallanDetails  "
                               + " (PayrollMonth"
                               + ",AmountDeposited"
                               + ",BranchCode"
                               + ",TDS"
                               + ",EducationCess"
                               + ",Others"
                               + ",ACKNo"
                               + ",VoucherNo"
                               + ",VoucherDate"
                               + ",BankDetails"
                               + ",Surcharge"
                               + ",Interest "
                               + ",ChequeOrDDNo "
                               + ",DeductionDate  "
                               + ",MinorHeadCode"
                               + ",LatePayFee"
                               + ",PaymentDate"
                               + ",BSRCode,AmtwithInterestPenaltityOther)"
                               + "     VALUES  (#" + objForm24QChallanDetails.PayrollMonth.ToString("yyyy-MM-dd") + "#"


                               + " ,'" + objForm24QChallanDetails.AmountDeposited + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.BranchCode) + "'"
                               + ",'" + objForm24QChallanDetails.TDS + "' "
                               + " ,'" + objForm24QChallanDetails.EducationCess + "'"
                               + ",'" + objForm24QChallanDetails.Others + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.ACKNo) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.VoucherNo) + "'"
                               + ",#" + objForm24QChallanDetails.VoucherDate.ToString("yyyy-MM-dd") + "# "
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.BankDetails) + "'"
                               + ",'" + objForm24QChallanDetails.Surcharge + "'"
                               + ",'" + objForm24QChallanDetails.Interest + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.ChequeOrDDNo) + "' "
                               + ",#" + objForm24QChallanDetails.DeductionDate.ToString("yyyy-MM-dd") + "#"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.MinorHeadCode) + "'"
                               + ",'" + objForm24QChallanDetails.LatePayFee + "' "
                               + ", #" + objForm24QChallanDetails.PaymentDate.ToString("yyyy-MM-dd") + "#"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.BSRCode) + "'"
                               + "," + objForm24QChallanDetails.AmtwithInterestPenaltityOther + ")";


                    // Runs the insert through the base class helper; nothing is returned, so a
                    // caller that needs the new id must query for it separately.
                    this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
            }
            finally
            {
                // Runs whether the insert succeeds or throws, so a failed insert does not leave
                // the shared connection open for the next method.
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Overwrites every editable column of one challan, found by Form24QChallanDetailsId. An id
        /// that matches no row changes nothing and raises no error here, because the statement
        /// simply affects zero rows.
        /// </summary>
        public void UpdateForm24QChallanDetails(TorroTec.Models.Form24QChallanDetails objForm24QChallanDetails)
        {
            try
            {
                this.OpenConnection();
                
                    // The SET list uses the same formatting rules as the insert. Every column is
                    // rewritten, so a caller has to load the full record first, for example with
                    // GetForm24QChallanDetailsDetails, or unchanged fields will be overwritten
                    // with the model's defaults.
                    string sCommandString = "UPDATE Proll_Form24QChallanDetails   "
                       + " SET PayrollMonth = #" + objForm24QChallanDetails.PayrollMonth.ToString("yyyy-MM-dd") + "#"
                      + "     ,AmountDeposited = '" + objForm24QChallanDetails.AmountDeposited + "'"
                      + "      ,BranchCode = '" + EscapeSqlValue(objForm24QChallanDetails.BranchCode) + "'"
                      + "      ,TDS = '" + objForm24QChallanDetails.TDS + "'"
                      + "      ,EducationCess = '" + objForm24QChallanDetails.EducationCess + "'"
                      + "      ,Others = '" + objForm24QChallanDetails.Others + "'"
                      + "      ,ACKNo = '" + EscapeSqlValue(objForm24QChallanDetails.ACKNo) + "'"
                      + "      ,VoucherNo = '" + EscapeSqlValue(objForm24QChallanDetails.VoucherNo) + "'"
                      + "      ,VoucherDate = #" + objForm24QChallanDetails.VoucherDate.ToString("yyyy-MM-dd") + "#"
                      + "      ,BankDetails = '" + EscapeSqlValue(objForm24QChallanDetails.BankDetails) + "'"
                      + "     ,Surcharge ='" + objForm24QChallanDetails.Surcharge + "'"
                      + "     ,Interest = '" + objForm24QChallanDetails.Interest + "'"
                      + "     ,ChequeOrDDNo = '" + EscapeSqlValue(objForm24QChallanDetails.ChequeOrDDNo) + "'"
                      + "     ,DeductionDate = #" + objForm24QChallanDetails.DeductionDate.ToString("yyyy-MM-dd") + "#"
                      + "      ,MinorHeadCode = '" + EscapeSqlValue(objForm24QChallanDetails.MinorHeadCode) + "'"
                      + "     ,LatePayFee ='" + objForm24QChallanDetails.LatePayFee + "' "
                    + " , PaymentDate= #" + objForm24QChallanDetails.PaymentDate.ToString("yyyy-MM-dd") + "#"
                        + ",BSRCode='" + EscapeSqlValue(objForm24QChallanDetails.BSRCode) + "'"
                    + ",AmtwithInterestPenaltityOther=" + objForm24QChallanDetails.AmtwithInterestPenaltityOther + ""

                     + "   WHERE Form24QChallanDetailsId=" + objForm24QChallanDetails.Form24QChallanDetailsId;


                    // Executes the UPDATE; the affected row count is not examined, so zero matches
                    // and one match look the same to the caller.
                    this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Saves the settings as an upsert over a table kept to a single row. If any row exists it
        /// is updated by its id; otherwise a new row is inserted. Boolean flags are written as the
        /// quoted text of bool.ToString(), so they appear as 'True' or 'False' in the SQL.
        /// </summary>
        public void UpdateForm24QChallanDetailSettings(TorroTec.Models.Form24QChallanSettings objForm24QChallanDetails)
        {
            try
            {
                this.OpenConnection();
                // Asks only whether any settings row exists; the scalar is 1 when at least one row
                // is present.
                string s = "Select 1 from Proll_Form24QChallanSettings";
                int cnt = SmartOfficePayroll_ExecuteScalarInt(s);
                // A positive count selects the UPDATE branch; any other result is treated as an
                // empty table and leads to the INSERT branch.
                if (cnt > 0)
                {
                    // The WHERE clause uses Form24QChallanSettingId from the model, so the caller
                    // must pass the id that GetForm24QChallanDetailSettings loaded. With an id of
                    // 0 or a stale id, the existing row is left untouched and no new row is added.
                    // FinancialYear is written unquoted into the FinancialYearList column.
                    string sCommandString = "UPDATE Proll_Form24QChallanSettings   "
                       + " SET FinancialYearList = " + objForm24QChallanDetails.FinancialYear + ""
                      + "     ,Deductor = '" + EscapeSqlValue(objForm24QChallanDetails.Deductor) + "'"
                      + "      ,SectionCode = '" + EscapeSqlValue(objForm24QChallanDetails.SectionCode) + "'"
                      + "      ,LastReturn = '" + EscapeSqlValue(objForm24QChallanDetails.LastReturn) + "'"
                      + "      ,Division = '" + EscapeSqlValue(objForm24QChallanDetails.Division) + "'"
                      + "      ,FlatNo = '" + EscapeSqlValue(objForm24QChallanDetails.FlatNo) + "'"
                      + "      ,Building = '" + EscapeSqlValue(objForm24QChallanDetails.Building) + "'"
                      + "      ,Location = '" + EscapeSqlValue(objForm24QChallanDetails.Location) + "'"
                      + "      ,City = '" + EscapeSqlValue(objForm24QChallanDetails.City) + "'"
                      + "      ,Street = '" + EscapeSqlValue(objForm24QChallanDetails.Street) + "'"
                      + "     ,State ='" + EscapeSqlValue(objForm24QChallanDetails.State) + "'"
                      + "     ,PINCode = '" + EscapeSqlValue(objForm24QChallanDetails.PINCode) + "'"
                      + "     ,Email = '" + EscapeSqlValue(objForm24QChallanDetails.Email) + "'"
                      + "     ,STDCode = '" + EscapeSqlValue(objForm24QChallanDetails.STDCode) + "'"
                      + "      ,TelephoneNo = '" + EscapeSqlValue(objForm24QChallanDetails.TelephoneNo) + "'"
                      + "     ,Name ='" + EscapeSqlValue(objForm24QChallanDetails.Name) + "'"
                      + "     ,PersonLocation ='" + EscapeSqlValue(objForm24QChallanDetails.PersonLocation) + "'"
                      + "     ,PersonDesignation ='" + EscapeSqlValue(objForm24QChallanDetails.PersonDesignation) + "'"
                      + "     ,PersonCity = '" + EscapeSqlValue(objForm24QChallanDetails.PersonCity) + "'"
                      + "     ,PersonFlatNo = '" + EscapeSqlValue(objForm24QChallanDetails.PersonFlatNo) + "'"
                      + "      ,PersonState = '" + EscapeSqlValue(objForm24QChallanDetails.PersonState) + "'"
                      + "      ,PersonBuilding = '" + EscapeSqlValue(objForm24QChallanDetails.PersonBuilding) + "'"
                      + "     ,PersonPINCode ='" + EscapeSqlValue(objForm24QChallanDetails.PersonPINCode) + "'"
                      + "     ,PersonStreet ='" + EscapeSqlValue(objForm24QChallanDetails.PersonStreet) + "'"
                      + "     ,PersonEmail ='" + EscapeSqlValue(objForm24QChallanDetails.PersonEmail) + "'"
                      + "     ,PersonSTDCode ='" + EscapeSqlValue(objForm24QChallanDetails.PersonSTDCode) + "'"
                      + "      ,PersonTelephoneNo = '" + EscapeSqlValue(objForm24QChallanDetails.PersonTelephoneNo) + "'"
                      + "      ,PersonMobileNo = '" + EscapeSqlValue(objForm24QChallanDetails.PersonMobileNo) + "'"
                      + "     ,PersonPANNo ='" + EscapeSqlValue(objForm24QChallanDetails.PersonPANNo) + "'"
                      + "     ,PersonLastReturn ='" + EscapeSqlValue(objForm24QChallanDetails.PersonLastReturn) + "'"
                      + "      ,IsForm24Q ='" + objForm24QChallanDetails.IsForm24Q + "'"
                      + "      ,IsSuppressZeroGrossIncome = '" + objForm24QChallanDetails.IsSuppressZeroGrossIncome + "'"
                      + "      ,IsForm24QAnnexure1 = '" + objForm24QChallanDetails.IsForm24QAnnexure1 + "'"
                      + "      ,IsSuppressZeroITinAnnexureI = '" + objForm24QChallanDetails.IsSuppressZeroITinAnnexureI + "'"
                      + "     ,IsForm24QAnnexure2 = '" + objForm24QChallanDetails.IsForm24QAnnexure2 + "'"
                      + "     ,IsSuppressAddressinAnnexureII = '" + objForm24QChallanDetails.IsSuppressAddressinAnnexureII + "'"
                      + "     ,IsSuppressZeroITinAnnexureII = '" + objForm24QChallanDetails.IsSuppressZeroITinAnnexureII + "'"
                      + "     ,IsIncludeZeroITineTds = '" + objForm24QChallanDetails.IsIncludeZeroITineTds + "'"
                      + "     ,IsExcludeEmployeesWithoutPANandZeroITineTds = '" + objForm24QChallanDetails.IsExcludeEmployeesWithoutPANandZeroITineTds + "'"
                      + "     ,IsForm27A ='" + objForm24QChallanDetails.IsForm27A + "'"
                    + ",DeductorName='" + EscapeSqlValue(objForm24QChallanDetails.DeductorName) + "'"
                     + "   WHERE Form24QChallanSettingId=" + objForm24QChallanDetails.Form24QChallanSettingId;


                    // Runs the update; the connection opened at the top of the method is still in
                    // use here and is closed in the finally block.
                    this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);


                }
                else
                {
                    // First-time insert, reached only when the table is empty, which keeps the
                    // table at one row as long as all writes go through this method. As in the
                    // challan insert, columns and values line up by position only, and
                    // Form24QChallanSettingId is not supplied.
                    string sCommandString = "INSERT INTO Proll_Form24QChallanSettings  "
                               + " (FinancialYearList"
                                + "           ,Deductor"
                                + "           ,SectionCode"
                                + "           ,LastReturn"
                                + "           ,Division"
                                + "           ,FlatNo"
                                + "           ,Building"
                                + "           ,Location"
                                + "           ,City"
                                + "           ,Street"
                                + "           ,State"
                                + "           ,PINCode"
                                + "           ,Email"
                                + "           ,STDCode"
                                + "           ,TelephoneNo"
                                + "           ,Name"
                                + "           ,PersonLocation"
                                + "           ,PersonDesignation"
                                + "           ,PersonCity"
                                + "           ,PersonFlatNo"
                                + "           ,PersonState"
                                + "           ,PersonBuilding"
                                + "           ,PersonPINCode"
                                + "           ,PersonStreet"
                                + "           ,PersonEmail"
                                + "           ,PersonSTDCode"
                                + "           ,PersonTelephoneNo"
                                + "           ,PersonMobileNo"
                                + "           ,PersonPANNo"
                                + "           ,PersonLastReturn"
                                + "           ,IsForm24Q"
                                + "           ,IsSuppressZeroGrossIncome"
                                + "           ,IsForm24QAnnexure1"
                                + "           ,IsSuppressZeroITinAnnexureI"
                                + "           ,IsForm24QAnnexure2"
                                + "           ,IsSuppressAddressinAnnexureII"
                                + "           ,IsSuppressZeroITinAnnexureII"
                                + "           ,IsIncludeZeroITineTds"
                                + "           ,IsExcludeEmployeesWithoutPANandZeroITineTds"
                                + "           ,IsForm27A,DeductorName)"
                               + "     VALUES  (" + objForm24QChallanDetails.FinancialYear


                                + " ,'" + EscapeSqlValue(objForm24QChallanDetails.Deductor) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.SectionCode) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.LastReturn) + "'"
                               + " ,'" + EscapeSqlValue(objForm24QChallanDetails.Division) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.FlatNo) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.Building) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.Location) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.City) + "'"
                               + " ,'" + EscapeSqlValue(objForm24QChallanDetails.Street) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.State) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PINCode) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.Email) + "'"
                               + " ,'" + EscapeSqlValue(objForm24QChallanDetails.STDCode) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.TelephoneNo) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.Name) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonLocation) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonDesignation) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonCity) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonFlatNo) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonState) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonBuilding) + "'"
                               + " ,'" + EscapeSqlValue(objForm24QChallanDetails.PersonPINCode) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonStreet) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonEmail) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonSTDCode) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonTelephoneNo) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonMobileNo) + "'"
                               + " ,'" + EscapeSqlValue(objForm24QChallanDetails.PersonPANNo) + "'"
                               + ",'" + EscapeSqlValue(objForm24QChallanDetails.PersonLastReturn) + "'"
                               + ",'" + objForm24QChallanDetails.IsForm24Q + "'"
                               + ",'" + objForm24QChallanDetails.IsSuppressZeroGrossIncome + "'"
                               + ",'" + objForm24QChallanDetails.IsForm24QAnnexure1 + "'"
                               + ",'" + objForm24QChallanDetails.IsSuppressZeroITinAnnexureI + "'"
                               + ",'" + objForm24QChallanDetails.IsForm24QAnnexure2 + "'"
                               + ",'" + objForm24QChallanDetails.IsSuppressAddressinAnnexureII + "'"
                               + " ,'" + objForm24QChallanDetails.IsSuppressZeroITinAnnexureII + "'"
                               + ",'" + objForm24QChallanDetails.IsIncludeZeroITineTds + "'"
                               + ",'" + objForm24QChallanDetails.IsExcludeEmployeesWithoutPANandZeroITineTds + "'"
                               + ",'" + objForm24QChallanDetails.IsForm27A + "','" + EscapeSqlValue(objForm24QChallanDetails.DeductorName) + "')";


                    // Runs the insert; the id the new row receives is not read back, so the model
                    // passed in still carries whatever id it had.
                    this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
                }
                
                
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Loads the settings row into a new model. If the table is empty, or any step throws, the
        /// caught exception is discarded and the caller gets the object with its default values
        /// instead of an error.
        /// </summary>
        public TorroTec.Models.Form24QChallanSettings GetForm24QChallanDetailSettings()
        {
            DataSet LoDataset = new DataSet();
            TorroTec.Models.Form24QChallanSettings obj = new TorroTec.Models.Form24QChallanSettings();

         
            try
            {
                // Opened inside the try, so a failure to open is also absorbed by the empty catch
                // and leads to a default object.
                this.OpenConnection();
                string sSqlString = " SELECT *" +
                           " FROM Proll_Form24QChallanSettings";
                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");
                // Only the first row is read, which matches the single-row rule kept by
                // UpdateForm24QChallanDetailSettings.
                if (LoDataset.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToInt16 limits the id and the financial year to the Int16 range; a
                    // larger stored value throws OverflowException, and the empty catch then turns
                    // that into a partly filled result.
                    obj.Form24QChallanSettingId = Convert.ToInt16(LoDataset.Tables[0].Rows[0]["Form24QChallanSettingId"]);
                    obj.FinancialYear = Convert.ToInt16(LoDataset.Tables[0].Rows[0]["FinancialYearList"]);
                    // DBNull.ToString() returns an empty string, so the plain ToString() reads
                    // give "" for null text columns, the same result as the explicit DBNull checks
                    // used for a few other columns.
                    obj.Deductor = LoDataset.Tables[0].Rows[0]["Deductor"].ToString();
                    obj.SectionCode = LoDataset.Tables[0].Rows[0]["SectionCode"].ToString();
                    obj.LastReturn = LoDataset.Tables[0].Rows[0]["LastReturn"].ToString();
                    obj.Division = LoDataset.Tables[0].Rows[0]["Division"].ToString();
                    // DeductorName is null-checked on its own; a null stored value becomes ""
                    // rather than reaching ToString().
                    obj.DeductorName = LoDataset.Tables[0].Rows[0]["DeductorName"]==DBNull.Value?"": LoDataset.Tables[0].Rows[0]["DeductorName"].ToString();
                    obj.FlatNo = LoDataset.Tables[0].Rows[0]["FlatNo"].ToString();
                    obj.Building = LoDataset.Tables[0].Rows[0]["Building"].ToString();
                    obj.Location = LoDataset.Tables[0].Rows[0]["Location"].ToString();
                    obj.City = LoDataset.Tables[0].Rows[0]["City"].ToString();
                    obj.Street = LoDataset.Tables[0].Rows[0]["Street"].ToString();
                    obj.State = LoDataset.Tables[0].Rows[0]["State"].ToString();
                    obj.PINCode = LoDataset.Tables[0].Rows[0]["PINCode"].ToString();
                    obj.Email = LoDataset.Tables[0].Rows[0]["Email"].ToString();
                    obj.STDCode = LoDataset.Tables[0].Rows[0]["STDCode"].ToString();
                    obj.TelephoneNo = LoDataset.Tables[0].Rows[0]["TelephoneNo"].ToString();
                    obj.Name = LoDataset.Tables[0].Rows[0]["Name"].ToString();
                    obj.PersonDesignation = LoDataset.Tables[0].Rows[0]["PersonDesignation"].ToString();
                    obj.PersonFlatNo = LoDataset.Tables[0].Rows[0]["PersonFlatNo"].ToString();
                    obj.PersonBuilding = LoDataset.Tables[0].Rows[0]["PersonBuilding"].ToString();
                    obj.PersonStreet = LoDataset.Tables[0].Rows[0]["PersonStreet"].ToString();
                    obj.PersonLocation = LoDataset.Tables[0].Rows[0]["PersonLocation"].ToString();
                    obj.PersonCity = LoDataset.Tables[0].Rows[0]["PersonCity"].ToString();
                    obj.PersonState = LoDataset.Tables[0].Rows[0]["PersonState"].ToString();
                    obj.PersonPINCode = LoDataset.Tables[0].Rows[0]["PersonPINCode"].ToString();
                    // GstNumber is read from the row like the other optional text columns, with a
                    // null value mapped to "".
                    obj.GstNumber = LoDataset.Tables[0].Rows[0]["GstNumber"]==DBNull.Value ? "": LoDataset.Tables[0].Rows[0]["GstNumber"].ToString();
                    obj.PersonEmail = LoDataset.Tables[0].Rows[0]["PersonEmail"].ToString();
                    obj.PersonSTDCode = LoDataset.Tables[0].Rows[0]["PersonSTDCode"].ToString();
                    // The person contact columns use Convert.ToString behind a DBNull check; a
                    // null in any of them yields "".
                    obj.PersonTelephoneNo = LoDataset.Tables[0].Rows[0]["PersonTelephoneNo"] == DBNull.Value ? "": Convert.ToString(LoDataset.Tables[0].Rows[0]["PersonTelephoneNo"]);
                    obj.PersonMobileNo = LoDataset.Tables[0].Rows[0]["PersonMobileNo"] == DBNull.Value ? "": Convert.ToString(LoDataset.Tables[0].Rows[0]["PersonMobileNo"]);
                    obj.PersonPANNo = LoDataset.Tables[0].Rows[0]["PersonPANNo"] == DBNull.Value ? "": Convert.ToString(LoDataset.Tables[0].Rows[0]["PersonPANNo"]);
                    obj.PersonLastReturn= LoDataset.Tables[0].Rows[0]["PersonLastReturn"] == DBNull.Value ? "": Convert.ToString(LoDataset.Tables[0].Rows[0]["PersonLastReturn"]);
                    // Each boolean flag treats a null column as true. So a row written before a
                    // flag had a value loads with that option switched on, while a stored false
                    // stays false.
                    obj.IsForm24Q = LoDataset.Tables[0].Rows[0]["IsForm24Q"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsForm24Q"]);
                    obj.IsSuppressZeroGrossIncome = LoDataset.Tables[0].Rows[0]["IsSuppressZeroGrossIncome"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsSuppressZeroGrossIncome"]);
                    obj.IsForm24QAnnexure1 = LoDataset.Tables[0].Rows[0]["IsForm24QAnnexure1"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsForm24QAnnexure1"]);
                    obj.IsSuppressZeroITinAnnexureI = LoDataset.Tables[0].Rows[0]["IsSuppressZeroITinAnnexureI"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsSuppressZeroITinAnnexureI"]);
                    obj.IsForm24QAnnexure2 = LoDataset.Tables[0].Rows[0]["IsForm24QAnnexure2"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsForm24QAnnexure2"]);
                    obj.IsSuppressAddressinAnnexureII = LoDataset.Tables[0].Rows[0]["IsSuppressAddressinAnnexureII"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsSuppressAddressinAnnexureII"]);
                    obj.IsSuppressZeroITinAnnexureII = LoDataset.Tables[0].Rows[0]["IsSuppressZeroITinAnnexureII"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsSuppressZeroITinAnnexureII"]);
                    obj.IsIncludeZeroITineTds = LoDataset.Tables[0].Rows[0]["IsIncludeZeroITineTds"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsIncludeZeroITineTds"]);
                    obj.IsExcludeEmployeesWithoutPANandZeroITineTds = LoDataset.Tables[0].Rows[0]["IsExcludeEmployeesWithoutPANandZeroITineTds"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsExcludeEmployeesWithoutPANandZeroITineTds"]);
                    obj.IsForm27A = LoDataset.Tables[0].Rows[0]["IsForm27A"] == DBNull.Value ? true : Convert.ToBoolean(LoDataset.Tables[0].Rows[0]["IsForm27A"]);

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after the return value is fully built, so the caller never depends on the
                // disposed DataSet.
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return obj;
        }
        /// <summary>
        /// Totals four tax figures over the employees linked to one challan for one payroll month.
        /// The month arrives as date text and the id as text; both are checked before the query is
        /// built.
        /// </summary>
        public TorroTec.Models.Form24QChallanFiling GetForm24QChallanFiling(string PayrollMonth,string Form24QChallanDetailsId)
        {
            System.Data.DataTable LoDataset = new System.Data.DataTable();
            // The running totals start at 0, so a challan with no linked rows, or only null
            // values, returns all four totals as 0.
            decimal TotalTaxDeducted=0;
            decimal CurrentMonthSurcharge=0;
            decimal CurentMonthEducationCess=0;
            decimal CurentMonthRawTax=0;
            try
            {
                this.OpenConnection();
                // The same month text is compared to both SalaryMonthYear and PayrollMonth, so a
                // row counts only when the deduction month and the link month both equal it.
                // SqlDate rejects a '#', and SqlId makes a non-numeric id throw before the query
                // runs.
                string sSqlString = "SELECT PRoll_ActualEmployeePF_ESI_PT_Deductions.CurentMonthRawTax, PRoll_ActualEmployeePF_ESI_PT_Deductions.CurentMonthEducationCess, PRoll_ActualEmployeePF_ESI_PT_Deductions.CurrentMonthSurcharge, PRoll_ActualEmployeePF_ESI_PT_Deductions.TotalTaxDeducted, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear FROM PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN Proll_Form24QChallanEmployees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Proll_Form24QChallanEmployees.EmployeeId "
                                             + " WHERE SalaryMonthYear = #" + SqlDate(PayrollMonth) + "# and PayrollMonth=#" + SqlDate(PayrollMonth) + "# and Proll_Form24QChallanEmployees.Form24QChallanDetailsId=" + SqlId(Form24QChallanDetailsId) + "";
                // The result is read into an in-memory DataTable, so the totals are computed after
                // the connection is released.
                this.SmartOfficePayroll_FillDataTable(sSqlString, "", LoDataset, "");
                // The connection is closed as soon as the rows are loaded, since the loop below
                // needs only the in-memory table; the finally block then calls CloseConnection a
                // second time.
                this.CloseConnection();
                foreach (DataRow _myRow in LoDataset.Rows)
                {

                    // A null value counts as 0. For example, rows with TotalTaxDeducted 1200, null
                    // and 300 give a total of 1500.
                    TotalTaxDeducted = TotalTaxDeducted + (_myRow["TotalTaxDeducted"] == DBNull.Value ? 0 : Convert.ToDecimal(_myRow["TotalTaxDeducted"]));
                    CurrentMonthSurcharge = CurrentMonthSurcharge + (_myRow["CurrentMonthSurcharge"] == DBNull.Value ? 0 : Convert.ToDecimal(_myRow["CurrentMonthSurcharge"]));
                    CurentMonthEducationCess = CurentMonthEducationCess + (_myRow["CurentMonthEducationCess"] == DBNull.Value ? 0 : Convert.ToDecimal(_myRow["CurentMonthEducationCess"]));
                    CurentMonthRawTax = CurentMonthRawTax + (_myRow["CurentMonthRawTax"] == DBNull.Value ? 0 : Convert.ToDecimal(_myRow["CurentMonthRawTax"]));


                }
            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            // The four sums are copied into a new model with nothing rounded and no other fields
            // set.
            TorroTec.Models.Form24QChallanFiling objForm24QChallanFiling = new TorroTec.Models.Form24QChallanFiling() {
                TotalTaxDeducted = TotalTaxDeducted,
                CurrentMonthSurcharge = CurrentMonthSurcharge,
                CurentMonthEducationCess = CurentMonthEducationCess,
                CurentMonthRawTax = CurentMonthRawTax,
            };
            return objForm24QChallanFiling;
        }
        /// <summary>
        /// Loads one challan by id. When no row matches, the result is a new model whose
        /// Form24QChallanDetailsId is 0, which callers can test to tell that nothing was found.
        /// </summary>
        public TorroTec.Models.Form24QChallanDetails GetForm24QChallanDetailsDetails(int Form24QChallanDetailsId)
        {
            DataSet LoDataset = new DataSet();
            TorroTec.Models.Form24QChallanDetails objForm24QChallanDetails = new TorroTec.Models.Form24QChallanDetails();
            // Set explicitly so that "not found" is signalled by id 0 and does not depend on the
            // model's default.
            objForm24QChallanDetails.Form24QChallanDetailsId = 0;
            
            try
            {
                this.OpenConnection();
                string sSqlString = "SELECT * FROM Proll_Form24QChallanDetails " +
                                    " WHERE Form24QChallanDetailsId = " + Form24QChallanDetailsId + " ";
                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");
                // The connection is closed once the DataSet is filled; the mapping below reads
                // only in-memory data.
                this.CloseConnection();
                if (LoDataset.Tables[0].Rows.Count > 0)
                {

                    // Convert.ToInt16 throws OverflowException for an id above 32767, even though
                    // the parameter is an int.
                    objForm24QChallanDetails.Form24QChallanDetailsId = Convert.ToInt16(LoDataset.Tables[0].Rows[0]["Form24QChallanDetailsId"]);
                    // Convert.ToDateTime and Convert.ToDecimal on DBNull throw
                    // InvalidCastException, so the dates and amounts read without a check here
                    // must be non-null in the row. Only BSRCode and AmtwithInterestPenaltityOther
                    // have fallbacks.
                    objForm24QChallanDetails.PayrollMonth = Convert.ToDateTime(LoDataset.Tables[0].Rows[0]["PayrollMonth"]);
                    objForm24QChallanDetails.AmountDeposited = Convert.ToDecimal(LoDataset.Tables[0].Rows[0]["AmountDeposited"]);
                    objForm24QChallanDetails.BranchCode = Convert.ToString(LoDataset.Tables[0].Rows[0]["BranchCode"]);
                    objForm24QChallanDetails.TDS = Convert.ToDecimal(LoDataset.Tables[0].Rows[0]["TDS"]);
                    objForm24QChallanDetails.EducationCess = Convert.ToDecimal(LoDataset.Tables[0].Rows[0]["EducationCess"]);
                    objForm24QChallanDetails.Others = Convert.ToDecimal(LoDataset.Tables[0].Rows[0]["Others"]);
                    objForm24QChallanDetails.PaymentDate = Convert.ToDateTime(LoDataset.Tables[0].Rows[0]["PaymentDate"]);
                    objForm24QChallanDetails.ACKNo = Convert.ToString(LoDataset.Tables[0].Rows[0]["ACKNo"]);
                    objForm24QChallanDetails.VoucherNo = Convert.ToString(LoDataset.Tables[0].Rows[0]["VoucherNo"]);
                    objForm24QChallanDetails.VoucherDate = Convert.ToDateTime(LoDataset.Tables[0].Rows[0]["VoucherDate"]);
                    objForm24QChallanDetails.BankDetails = Convert.ToString(LoDataset.Tables[0].Rows[0]["BankDetails"]);
                    objForm24QChallanDetails.Surcharge = Convert.ToDecimal(LoDataset.Tables[0].Rows[0]["Surcharge"]);
                    // Derived rather than stored: TDS + EducationCess + Surcharge. For example,
                    // 1000 + 40 + 5 = 1045. Interest, Others and LatePayFee are not part of this
                    // total.
                    objForm24QChallanDetails.TotalTaxDeducted = objForm24QChallanDetails.TDS + objForm24QChallanDetails.EducationCess + objForm24QChallanDetails.Surcharge;
                    objForm24QChallanDetails.Interest = Convert.ToDecimal(LoDataset.Tables[0].Rows[0]["Interest"]);
                    objForm24QChallanDetails.ChequeOrDDNo = Convert.ToString(LoDataset.Tables[0].Rows[0]["ChequeOrDDNo"]);
                    objForm24QChallanDetails.DeductionDate = Convert.ToDateTime(LoDataset.Tables[0].Rows[0]["DeductionDate"]);
                    objForm24QChallanDetails.MinorHeadCode = Convert.ToString(LoDataset.Tables[0].Rows[0]["MinorHeadCode"]);
                    objForm24QChallanDetails.LatePayFee = Convert.ToDecimal(LoDataset.Tables[0].Rows[0]["LatePayFee"]);
                    // A null BSRCode becomes "" and a null AmtwithInterestPenaltityOther becomes
                    // 0, so those two columns may be empty in older rows without breaking the
                    // load.
                    objForm24QChallanDetails.BSRCode = LoDataset.Tables[0].Rows[0]["BSRCode"] ==DBNull.Value ? "": Convert.ToString(LoDataset.Tables[0].Rows[0]["BSRCode"]);
                    objForm24QChallanDetails.AmtwithInterestPenaltityOther = LoDataset.Tables[0].Rows[0]["AmtwithInterestPenaltityOther"] ==DBNull.Value ? 0: Convert.ToDecimal(LoDataset.Tables[0].Rows[0]["AmtwithInterestPenaltityOther"]);
                    // Formatted with the current culture, as an abbreviated month name, a hyphen
                    // and a four-digit year, so the text changes with the server's culture
                    // settings.
                    objForm24QChallanDetails.PayrollMonthStr = objForm24QChallanDetails.PayrollMonth.ToString("MMM-yyyy");
                    
                }
            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return objForm24QChallanDetails;
        }

        /// <summary>
        /// Returns all challans, or those matching FilterExpression, each with its included
        /// employees attached. The filter text is placed directly after "where", so it must be a
        /// complete SQL condition such as "BranchCode = 'X'".
        /// </summary>
        public List<TorroTec.Models.Form24QChallanDetails> GetForm24QChallanDetailss(string FilterExpression = "")
        {
            DataSet LoDataset = new DataSet();
            List<TorroTec.Models.Form24QChallanDetails> lstForm24QChallanDetails = new List<TorroTec.Models.Form24QChallanDetails>();
            
            try
            {
                this.OpenConnection();
                string sSqlString = "SELECT * FROM Proll_Form24QChallanDetails";
                // An empty or whitespace-only filter means no WHERE clause at all, so the default
                // argument returns every challan.
                if (!String.IsNullOrWhiteSpace(FilterExpression))
                    sSqlString = "SELECT * FROM Proll_Form24QChallanDetails where " + FilterExpression;

                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");
                // The rows are mapped to models by ralroNor.CommonFunction.ConvertDataTable, so
                // the model's property names need to match the table's column names for fields to
                // be filled.
                lstForm24QChallanDetails = ralroNor.CommonFunction.ConvertDataTable<TorroTec.Models.Form24QChallanDetails>(LoDataset.Tables[0]);
                foreach (TorroTec.Models.Form24QChallanDetails obj in lstForm24QChallanDetails)
                {
                    // Runs one extra query per challan, so listing n challans issues n further
                    // queries. Each call opens and then closes the shared connection, leaving it
                    // closed after the first pass; the loop needs no connection after that point.
                    var dtIncludedEmployees = GetForm24QEmployeeChallanDetailssIncludedEmployeesDataTable(obj.PayrollMonth, obj.Form24QChallanDetailsId.ToString());
                    List<TorroTec.Models.Form24QChallanIncludedEmployeeDetails> lstIncludedEmployeeDetails = new List<TorroTec.Models.Form24QChallanIncludedEmployeeDetails>();
                    foreach (DataRow drIncludedEmployee in dtIncludedEmployees.Rows)
                    {
                        // EmployeeId, EmployeeCode and EmployeeName are read without a DBNull
                        // check; the PAN fields and the amounts fall back to "" and 0 when null.
                        int EmployeeId = Convert.ToInt32(drIncludedEmployee["EmployeeId"]);
                        string EmployeeCode = Convert.ToString(drIncludedEmployee["EmployeeCode"]);
                        string EmployeeName = Convert.ToString(drIncludedEmployee["EmployeeName"]);
                        string PanNo = drIncludedEmployee["PanNo"]==DBNull.Value?"": Convert.ToString(drIncludedEmployee["PanNo"]);
                        string PanStatus= drIncludedEmployee["PanStatus"]==DBNull.Value?"": Convert.ToString(drIncludedEmployee["PanStatus"]);
                        decimal TotalTaxDeducted = drIncludedEmployee["TotalTaxDeducted"] == DBNull.Value ? 0 : Convert.ToDecimal(drIncludedEmployee["TotalTaxDeducted"]);
                        decimal CurrentMonthSurcharge =drIncludedEmployee["CurrentMonthSurcharge"] == DBNull.Value ? 0 : Convert.ToDecimal(drIncludedEmployee["CurrentMonthSurcharge"]);
                        decimal CurentMonthEducationCess = drIncludedEmployee["CurentMonthEducationCess"] == DBNull.Value ? 0 :Convert.ToDecimal(drIncludedEmployee["CurentMonthEducationCess"]);
                        decimal CurentMonthRawTax = drIncludedEmployee["CurentMonthRawTax"] == DBNull.Value ? 0 :Convert.ToDecimal(drIncludedEmployee["CurentMonthRawTax"]);
                        decimal GrossSalaryChallan = drIncludedEmployee["GrossSalaryChallan"] == DBNull.Value ? 0 :Convert.ToDecimal(drIncludedEmployee["GrossSalaryChallan"]);
                        // Only CurrentMonthSurcharge is rounded, to 2 places with Math.Round's
                        // default midpoint-to-even rule. So 12.345 becomes 12.34 and 12.355
                        // becomes 12.36, while the other amounts keep full precision.
                        TorroTec.Models.Form24QChallanIncludedEmployeeDetails objForm24QChallanIncludedEmployeeDetails = new TorroTec.Models.Form24QChallanIncludedEmployeeDetails()
                        {
                            EmployeeId = EmployeeId,EmployeeCode= EmployeeCode, EmployeeName=EmployeeName,PanNo=PanNo,PanStatus=PanStatus,TotalTaxDeducted=TotalTaxDeducted,CurrentMonthSurcharge=Math.Round(CurrentMonthSurcharge,2),CurentMonthEducationCess=CurentMonthEducationCess,CurentMonthRawTax= CurentMonthRawTax,GrossSalaryChallan=GrossSalaryChallan
                        };
                        lstIncludedEmployeeDetails.Add(objForm24QChallanIncludedEmployeeDetails);
                    }
                    // Replaces the list on each challan model, so any included-employee data the
                    // converter produced is overwritten.
                    obj.objForm24QChallanIncludedEmployeeDetailsList = lstIncludedEmployeeDetails;
                    
                }
            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return lstForm24QChallanDetails;
        }
        /// <summary>
        /// Returns the whole Proll_Form24QChallanDetails table as a DataTable, unfiltered and
        /// unordered, for callers that bind raw rows instead of models.
        /// </summary>
        public DataTable GetForm24QChallanDetailssDataTable()
        {
            DataSet LoDataset = new DataSet();
            try
            {
                this.OpenConnection();
                string sSqlString = "SELECT * FROM Proll_Form24QChallanDetails";
     

                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");

             
            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return LoDataset.Tables[0];
        }
        /// <summary>
        /// Lists the link rows for one challan and month, each joined to the employee's name and
        /// code. The INNER JOIN leaves out links whose EmployeeId has no row in Employees.
        /// </summary>
        public DataTable GetForm24QEmployeesChallanDetailssDataTable(DateTime PayrollMonth,string Form24QChallanDetailsId)
        {
            DataSet LoDataset = new DataSet();
            try
            {
                this.OpenConnection();
                // PayrollMonth comes in as a DateTime and is formatted here, while the challan id
                // comes in as text and is normalized by SqlId, which throws on non-numeric input.
                string sSqlString = "SELECT "
                                    + "    Employees.EmployeeName, Employees.EmployeeCode, Proll_Form24QChallanEmployees.* "
                                    + "FROM "
                                    + "    Proll_Form24QChallanEmployees INNER JOIN Employees ON Proll_Form24QChallanEmployees.EmployeeId = Employees.EmployeeId where PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "# and Form24QChallanDetailsId=" + SqlId(Form24QChallanDetailsId) + "";


                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");


            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return LoDataset.Tables[0];
        }
        /// <summary>
        /// Runs the same link-plus-employee query as GetForm24QEmployeesChallanDetailssDataTable,
        /// but takes an int id and returns models mapped by ConvertDataTable instead of a
        /// DataTable.
        /// </summary>
        public List<TorroTec.Models.Form24QChallanDetails> GetForm24QChallanDetails(DateTime PayrollMonth,int Form24QChallanDetailsId)
        {
            DataSet LoDataset = new DataSet();
            List<TorroTec.Models.Form24QChallanDetails> lstForm24QChallanDetails = new List<TorroTec.Models.Form24QChallanDetails>();
            
            try
            {
                this.OpenConnection();
                string sSqlString = "SELECT "
                                    + "    Employees.EmployeeName, Employees.EmployeeCode, Proll_Form24QChallanEmployees.* "
                                    + "FROM "
                                    + "    Proll_Form24QChallanEmployees INNER JOIN Employees ON Proll_Form24QChallanEmployees.EmployeeId = Employees.EmployeeId where PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "# and Form24QChallanDetailsId=" + Form24QChallanDetailsId.ToString() + "";

                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");
                // The link-table columns are mapped onto the challan model, so only properties
                // whose names match those columns get values.
                lstForm24QChallanDetails = ralroNor.CommonFunction.ConvertDataTable<TorroTec.Models.Form24QChallanDetails>(LoDataset.Tables[0]);
            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return lstForm24QChallanDetails;
        }
        /// <summary>
        /// Lists employees with a deduction row for SalaryMonthYear who are not yet linked to any
        /// challan for that month, further narrowed by FilterExpression. The filter must be a
        /// non-empty condition, because it sits between two "and" keywords in the final WHERE
        /// clause.
        /// </summary>
        public DataTable GetForm24QEmployeeChallanDetailssDataTable(DateTime SalaryMonthYear, string FilterExpression)
        {
            DataSet LoDataset = new DataSet();
            DataTable LoDataTable = new DataTable();
   
            try
            {
                this.OpenConnection();
                #region "Include empployee exlusion codes"
                string _employes = "";
                // Collects every employee already linked for the month, whatever challan they
                // belong to, and this becomes the exclusion set.
                string empsubsql = "Select EmployeeId from Proll_Form24QChallanEmployees where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# ";
                
                // This lookup uses its own DataTable, separate from the DataSet that receives the
                // main result.
                this.SmartOfficePayroll_FillDataTable(empsubsql,"", LoDataTable);
                foreach (DataRow dr in LoDataTable.Rows)
                {
                    // Builds a comma-separated id list; links for ids 5, 9 and 12 produce
                    // "5,9,12," before trimming.
                    _employes = _employes + dr["EmployeeId"] + ",";
                }
                // Removes the trailing comma, so "5,9,12," becomes "5,9,12", which is valid inside
                // NOT IN (...).
                if (_employes != "" && _employes.EndsWith(","))
                    _employes = _employes.Remove(_employes.LastIndexOf(","));
                // The exclusion is appended only when there are ids, because an empty NOT IN ()
                // would be invalid SQL. The appended text starts with "and" with no leading space,
                // so FilterExpression has to end in a way that still parses once "and" is joined
                // directly to it.
                if (!string.IsNullOrWhiteSpace(_employes))
                    FilterExpression = FilterExpression + "and Employees.EmployeeId not in (" + _employes + ")";
                #endregion
                // The chain of INNER JOINs drops any employee who lacks a deduction row for the
                // month or a matching company, department or category. Only rows with RecordStatus
                // = 1 are kept, sorted by NumericCode and then StringCode.
                string sSqlString = "SELECT "
                                    + "    Companies.CompanySName, Departments.DepartmentSName,  PRoll_ActualEmployeePF_ESI_PT_Deductions.TotalTaxDeducted, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear,PRoll_ActualEmployeePF_ESI_PT_Deductions.CurrentMonthSurcharge,PRoll_ActualEmployeePF_ESI_PT_Deductions.CurentMonthEducationCess,PRoll_ActualEmployeePF_ESI_PT_Deductions.CurentMonthRawTax,PRoll_ActualEmployeePF_ESI_PT_Deductions.GrossSalaryChallan, Categories.CategorySName, Employees.* "
                                    + "FROM "
                                    + "    (((Employees INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId "
                                    + " where SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# and " + FilterExpression + " and Employees.RecordStatus=1 " + " order by NumericCode,StringCode ";


                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");


            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return LoDataset.Tables[0];
        }
        /// <summary>
        /// Returns the deduction-month rows for exactly the employees linked to one challan for
        /// SalaryMonthYear. GetForm24QChallanDetailss uses it to fill each challan's employee list.
        /// </summary>
        public DataTable GetForm24QEmployeeChallanDetailssIncludedEmployeesDataTable(DateTime SalaryMonthYear, string Form24QChallanDetailsId)
        {
            DataSet LoDataset = new DataSet();
            DataTable LoDataTable = new DataTable();

            try
            {
                this.OpenConnection();
                #region "Include empployee inclusion codes"
                string _employes = "";
                // Unlike the exclusion variant, this lookup is limited to the given challan id as
                // well as the month.
                string empsubsql = "Select EmployeeId from Proll_Form24QChallanEmployees where Form24QChallanDetailsId=" + SqlId(Form24QChallanDetailsId) + " and PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# ";

                this.SmartOfficePayroll_FillDataTable(empsubsql, "", LoDataTable);
                foreach (DataRow dr in LoDataTable.Rows)
                {
                    _employes = _employes + dr["EmployeeId"] + ",";
                }
                if (_employes != "" && _employes.EndsWith(","))
                    _employes = _employes.Remove(_employes.LastIndexOf(","));
                // Turns a list such as "5,9,12" into the condition Employees.EmployeeId in
                // (5,9,12).
                if (!string.IsNullOrWhiteSpace(_employes))
                    _employes = "Employees.EmployeeId  in (" + _employes + ")";
                // With no linked employees, the condition becomes in (0), so the query still
                // parses and matches only an EmployeeId of 0 instead of every employee.
                if (string.IsNullOrWhiteSpace(_employes))
                    _employes = "Employees.EmployeeId  in (0)";
                #endregion
                // Uses the same joins, RecordStatus = 1 filter and selected amount columns as the
                // exclusion variant, but adds no ORDER BY, so the row order is not fixed.
                string sSqlString = "SELECT "
                                    + "    Companies.CompanySName, Departments.DepartmentSName,  PRoll_ActualEmployeePF_ESI_PT_Deductions.TotalTaxDeducted, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear,PRoll_ActualEmployeePF_ESI_PT_Deductions.CurrentMonthSurcharge,PRoll_ActualEmployeePF_ESI_PT_Deductions.CurentMonthEducationCess,PRoll_ActualEmployeePF_ESI_PT_Deductions.CurentMonthRawTax,PRoll_ActualEmployeePF_ESI_PT_Deductions.GrossSalaryChallan, Categories.CategorySName, Employees.* "
                                    + "FROM "
                                    + "    (((Employees INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId "
                                    + " where SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# and " + _employes + " and Employees.RecordStatus=1";


                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");


            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return LoDataset.Tables[0];
        }

        /// <summary>
        /// Counts the employees linked to one challan for one month. Unlike most methods here, it
        /// does not call OpenConnection or CloseConnection around its query.
        /// </summary>
        public int GetAllotedEmployee(DateTime SalaryMonthYear, string Form24QChallanDetailsId)
        {
            string empsubsql = "Select Count(*) from Proll_Form24QChallanEmployees where Form24QChallanDetailsId=" + SqlId(Form24QChallanDetailsId) + " and PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# ";
            return this.SmartOfficePayroll_ExecuteScalarInt(empsubsql);
        }

        /// <summary>
        /// Returns the earliest VoucherDate among challans matching FilterExpression. The filter
        /// follows "where" directly, so an empty string leaves an incomplete statement.
        /// </summary>
        public DateTime GetChallanFilingMinTenderDate(string FilterExpression)
        {               
                string sSqlString = "Select min(VoucherDate) from proll_Form24Qchallandetails where " + FilterExpression;
                return this.SmartOfficePayroll_ExecuteScalarDateTime(sSqlString);
        }


        /// <summary>
        /// Same as the method above, but returns the latest VoucherDate for the filter.
        /// </summary>
        public DateTime GetChallanFilingMaxTenderDate(string FilterExpression)
        {
            string sSqlString = "Select max(VoucherDate) from proll_Form24Qchallandetails where " + FilterExpression;
            return this.SmartOfficePayroll_ExecuteScalarDateTime(sSqlString);
        }

        /// <summary>
        /// Returns the ReceiptNo of the most recently submitted return. When two returns share the
        /// latest SubmittedDate, which one TOP 1 picks is not fixed.
        /// </summary>
        public string GetLastReturnFiledTokenNo()
        {
            string sSqlString = "select top 1 ReceiptNo from proll_Form24Qreturns order by SubmittedDate desc ";
            return this.SmartOfficePayroll_ExecuteScalarString(sSqlString);
        }
        /// <summary>
        /// Returns, as models, employees with a deduction row for SalaryMonthYear who are not yet
        /// on the given challan. Employees on other challans for the same month are still listed.
        /// Setting IsShowZeroTDS to false also drops rows whose TotalTaxDeducted is not above 0.
        /// </summary>
        public List<TorroTec.Models.Form24QChallanDetails> GetForm24QEmployeeChallanList(DateTime SalaryMonthYear, string FilterExpression, string Form24QChallanDetailsId, bool IsShowZeroTDS = true)
        {
            DataSet LoDataset = new DataSet();
            DataTable LoDataTable = new DataTable();
            List<TorroTec.Models.Form24QChallanDetails> lstForm24QChallanDetails = new List<TorroTec.Models.Form24QChallanDetails>();

            try
            {
                this.OpenConnection();
                #region "Include empployee exlusion codes"
                string _employes = "";
                // The exclusion set is limited to this challan and month, which is narrower than
                // the one in GetForm24QEmployeeChallanDetailssDataTable.
                string empsubsql = "Select EmployeeId from Proll_Form24QChallanEmployees where Form24QChallanDetailsId=" + SqlId(Form24QChallanDetailsId) + " and PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# ";

                this.SmartOfficePayroll_FillDataTable(empsubsql, "", LoDataTable);
                foreach (DataRow dr in LoDataTable.Rows)
                {
                    _employes = _employes + dr["EmployeeId"] + ",";
                }
                if (_employes != "" && _employes.EndsWith(","))
                    _employes = _employes.Remove(_employes.LastIndexOf(","));
                // Here the appended clause starts with a space, so FilterExpression needs no
                // trailing whitespace, but it must still be a non-empty condition.
                if (!string.IsNullOrWhiteSpace(_employes))
                    FilterExpression = FilterExpression + " and Employees.EmployeeId not in (" + _employes + ")";
                #endregion
                // Selects fewer deduction columns than the DataTable variants: only
                // TotalTaxDeducted and SalaryMonthYear come from the deductions table.
                string sSqlString = "SELECT "
                                    + "    Companies.CompanySName, Departments.DepartmentSName,  PRoll_ActualEmployeePF_ESI_PT_Deductions.TotalTaxDeducted, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear, Categories.CategorySName, Employees.* "
                                    + "FROM "
                                    + "    (((Employees INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId "
                                    + " where SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# and " + FilterExpression + " and Employees.RecordStatus=1 " + " order by NumericCode,StringCode ";

                // Replaces the query with a copy that adds TotalTaxDeducted>0. Any change to the
                // joins, columns or ordering above must be repeated in this second string, or the
                // two modes will return different shapes.
                if (!IsShowZeroTDS)
                    sSqlString = "SELECT "
                                     + "    Companies.CompanySName, Departments.DepartmentSName,  PRoll_ActualEmployeePF_ESI_PT_Deductions.TotalTaxDeducted, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear, Categories.CategorySName, Employees.* "
                                     + "FROM "
                                     + "    (((Employees INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId "
                                     + " where SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# and " + FilterExpression + " and Employees.RecordStatus=1 and TotalTaxDeducted>0 " + " order by NumericCode,StringCode ";


                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");
                // The employee rows are mapped onto the challan model by ConvertDataTable, so only
                // columns whose names match its properties carry over.
                lstForm24QChallanDetails = ralroNor.CommonFunction.ConvertDataTable<TorroTec.Models.Form24QChallanDetails>(LoDataset.Tables[0]);
            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return lstForm24QChallanDetails;
        }

        /// <summary>
        /// Links one employee to one challan for one month. The existing link for that exact triple
        /// is deleted first, so repeated calls leave a single row instead of duplicates.
        /// </summary>
        public void AddForm24QEmployeeChallanDetails(TorroTec.Models.Form24QEmployeeChallan objForm24QEmployeeChallan)
        {
            try
            {
                this.OpenConnection();

                // The delete matches challan id, employee id and month together. A link to a
                // different challan or month is left in place, so one employee can still be linked
                // to several challans.
                string sCommandString = "Delete from Proll_Form24QChallanEmployees where Form24QChallanDetailsId=" + objForm24QEmployeeChallan.Form24QChallanDetailsId + " and EmployeeId=" + objForm24QEmployeeChallan.EmployeeId + " and PayrollMonth=#" + objForm24QEmployeeChallan.PayrollMonth.ToString("yyyy-MM-dd") + "#";


                this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);

                // The insert reuses the same three values as the delete, so the row that comes
                // back has exactly the key that was just cleared.
                sCommandString = "Insert Into Proll_Form24QChallanEmployees ( PayrollMonth , EmployeeId,Form24QChallanDetailsId) Values (#" + objForm24QEmployeeChallan.PayrollMonth.ToString("yyyy-MM-dd") + "# , " + objForm24QEmployeeChallan.EmployeeId + "," + objForm24QEmployeeChallan.Form24QChallanDetailsId + ")";

                this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
            }
            finally
            {
                this.CloseConnection();
            }
        }
        

        /// <summary>
        /// Removes a challan row by id. The statement targets only Proll_Form24QChallanDetails and
        /// does not touch the employee links in Proll_Form24QChallanEmployees.
        /// </summary>
        public void DeleteForm24QChallanDetails(int Form24QChallanDetailsId)
        {
            try
            {
                this.OpenConnection();
                string sCommandString = "DELETE FROM  Proll_Form24QChallanDetails "
                                      + " WHERE  Form24QChallanDetailsId = " + Form24QChallanDetailsId + "";


                this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Removes one employee link by its own Form24QChallanEmployeeId, not by the challan,
        /// employee and month triple that AddForm24QEmployeeChallanDetails uses.
        /// </summary>
        public void DeleteForm24QEmployeesChallanDetails(int Form24QChallanEmployeeId)
        {
            try
            {
                this.OpenConnection();
                string sCommandString = "DELETE FROM  Proll_Form24QChallanEmployees "
                                      + " WHERE  Form24QChallanEmployeeId = " + Form24QChallanEmployeeId + "";


                this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
            }
            finally
            {
                this.CloseConnection();
            }
        }


        /// <summary>
        /// Records one filed return. FinancialYear and Quarter are written as bare numbers and the
        /// two reference texts through EscapeSqlValue.
        /// </summary>
        public void AddForm24QReturn(TorroTec.Models.Form24QReturn objForm24QReturn)
        {
            try
            {
                this.OpenConnection();

                // SubmittedDate is written as quoted 'yyyy-MM-dd' text here, while the update
                // below writes it as a #...# date literal.
                string sCommandString = "INSERT INTO proll_Form24QReturns  "
                               + " (FinancialYear"
                               + ",Quarter"
                               + ",AckNo"
                               + ",ReceiptNo"
                               + ",SubmittedDate)"
                               + "   VALUES  (" + objForm24QReturn.FinancialYear + ""
                               + "," + objForm24QReturn.Quarter + ""
                               + ",'" + EscapeSqlValue(objForm24QReturn.AckNo) + "'"
                               + ",'" + EscapeSqlValue(objForm24QReturn.ReceiptNo) + "'"
                               + ",'" + objForm24QReturn.SubmittedDate.ToString("yyyy-MM-dd") + "')";


                this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Overload of UpdateForm24QChallanDetails that takes a Form24QReturn. It updates
        /// proll_Form24QReturns rather than the challan table, so the argument's type decides which
        /// table changes.
        /// </summary>
        public void UpdateForm24QChallanDetails(TorroTec.Models.Form24QReturn objForm24QReturn)
        {
            try
            {
                this.OpenConnection();

                // Rewrites all the editable return columns for the row whose Form24QReturnId
                // matches; an unknown id affects no rows.
                string sCommandString = "UPDATE proll_Form24QReturns   "
                   + " SET FinancialYear = " + objForm24QReturn.FinancialYear + ""
                  + "     ,Quarter = " + objForm24QReturn.Quarter + ""
                  + "      ,AckNo = '" + EscapeSqlValue(objForm24QReturn.AckNo) + "'"
                  + "      ,ReceiptNo = '" + EscapeSqlValue(objForm24QReturn.ReceiptNo) + "'"
                 + ",SubmittedDate=#" + objForm24QReturn.SubmittedDate.ToString("yyyy-MM-dd") + "#"
                    + "   WHERE Form24QReturnId=" + objForm24QReturn.Form24QReturnId;


                this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Removes one filed return by its id; an id that matches no row has no effect.
        /// </summary>
        public void DeleteForm24QReturns(int Form24QReturnId)
        {
            try
            {
                this.OpenConnection();
                string sCommandString = "Delete from  proll_Form24QReturns where Form24QReturnId=" + Form24QReturnId + "";


                this.SmartOfficePayroll_ExecuteNonQuery(sCommandString);
            }
            finally
            {
                this.CloseConnection();
            }
        }
        /// <summary>
        /// Returns filed returns as a DataTable. A FinancialYear of 0 means all years ordered by
        /// FinancialYear; any other value returns that year's rows with no set order.
        /// </summary>
        public DataTable GetForm24QReturns(int FinancialYear)
        {
            DataTable LoDataset =new DataTable();
            try
            {
                this.OpenConnection();
                string sSqlString = "Select * from  proll_Form24QReturns where FinancialYear="+FinancialYear ;
                // The 0 case replaces the filtered query entirely instead of adding to it.
                if(FinancialYear==0)
                    sSqlString = "Select * from  proll_Form24QReturns order by FinancialYear";
                this.SmartOfficePayroll_FillDataTable(sSqlString, "", LoDataset);
            }
            finally
            {
                this.CloseConnection();
            }

            return LoDataset ;
        }
        /// <summary>
        /// Loads one return by id. As with challans, a result whose Form24QReturnId is 0 means no
        /// row was found.
        /// </summary>
        public TorroTec.Models.Form24QReturn GetForm24QReturn(int Form24QReturnId)
        {
            DataSet LoDataset = new DataSet();

            TorroTec.Models.Form24QReturn objForm24QReturn = new TorroTec.Models.Form24QReturn();
            objForm24QReturn.Form24QReturnId = 0;

            try
            {
                this.OpenConnection();
                string sSqlString = "SELECT * FROM proll_Form24QReturns " +
                                    " WHERE Form24QReturnId = " + Form24QReturnId + " ";
                this.SmartOfficePayroll_FillDataset(sSqlString, "", LoDataset, "");
                // Closed once the rows are loaded; the mapping below works only on the in-memory
                // DataSet.
                this.CloseConnection();
                if (LoDataset.Tables[0].Rows.Count > 0)
                {

                    // Form24QReturnId, FinancialYear and Quarter go through Convert.ToInt16, which
                    // throws OverflowException above 32767 and InvalidCastException on a null
                    // column.
                    objForm24QReturn.Form24QReturnId = Convert.ToInt16(LoDataset.Tables[0].Rows[0]["Form24QReturnId"]);
                    objForm24QReturn.FinancialYear = Convert.ToInt16(LoDataset.Tables[0].Rows[0]["FinancialYear"]);
                    objForm24QReturn.Quarter = Convert.ToInt16(LoDataset.Tables[0].Rows[0]["Quarter"]);
                    objForm24QReturn.AckNo = Convert.ToString(LoDataset.Tables[0].Rows[0]["AckNo"]);
                    objForm24QReturn.ReceiptNo = Convert.ToString(LoDataset.Tables[0].Rows[0]["ReceiptNo"]);
                    // A null SubmittedDate becomes a fixed fallback date instead of throwing, so
                    // callers can compare against that value to detect a missing submission date.
                    objForm24QReturn.SubmittedDate = LoDataset.Tables[0].Rows[0]["SubmittedDate"] == DBNull.Value? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(LoDataset.Tables[0].Rows[0]["SubmittedDate"]);

                }
            }
            finally
            {
                LoDataset.Dispose();
                this.CloseConnection();
            }

            return objForm24QReturn;
        }

        #endregion
    }
}
