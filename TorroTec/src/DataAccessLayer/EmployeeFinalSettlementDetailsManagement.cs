/*
 * Stores, reads and reports employee full-and-final settlements, using the SQL helpers inherited
 * from DatabaseGlobal. IsEmployeeallapprovaldone checks whether the newest active resignation has
 * the approvals the employee's exit policy needs. AddEmployeeFinalSettlementDetails replaces the
 * employee's settlement row, stamps the Employees record, and then closes out pending advances
 * through UpdateAdvanceDetailsForFullSettlement and InsertActualEmployeeAdvancePaymentDetails, all
 * on one open connection. The two single-record getters rebuild a settlement object from one row,
 * and the list, DataTable, payslip and pending-deduction methods return query results. Every query
 * is built by string concatenation, and each method that calls OpenConnection also calls
 * CloseConnection in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TorroTec.Models;
namespace TorroTec.DataAccessLayer
{
	/// <summary>
	/// The class declares no fields of its own. Each method works only through its arguments and
	/// the inherited OpenConnection, CloseConnection and SmartOfficePayroll_* helpers, so any state
	/// between calls lives in the database or in the base class connection.
	/// </summary>
	public class EmployeeFinalSettlementDetailsManagement : DatabaseGlobal 
	{
	    /// <summary>
	    /// Returns false only when three things hold: the employee has an exit policy, a qualifying
	    /// resignation workflow row exists, and a required approval on that row is missing. Every
	    /// other path returns true, including no policy assigned and no workflow row found. The
	    /// method opens no connection itself.
	    /// </summary>
	    public bool IsEmployeeallapprovaldone(int EmployeeId)
        {
            // The employee record is loaded only to obtain ExitPolicyId, which decides whether any
            // approval check happens at all.
            EmployeeManagement objEmployeemanagement=new EmployeeManagement();
            Employee objEmployee=objEmployeemanagement.GetEmployeeDetails(EmployeeId);
            // An ExitPolicyId of zero or less means no policy is assigned, so the method goes
            // straight to returning true.
            if(objEmployee.ExitPolicyId>0)
	        {
               ralroNor.Data_Access_Layler.ExitPolicyDAL objexitpoliy=new ralroNor.Data_Access_Layler.ExitPolicyDAL(); 
               // The loaded policy supplies the three flags that decide whether HR, finance and
               // operations approvals are required in the test below.
               ralroNor.ClassObj.ExitPolicy objEpolicy=objexitpoliy.GetExitPolicyDetails(objEmployee.ExitPolicyId);
               // Only the newest resignation by ResignationSubmittedOn is taken, so older
               // submissions never affect the result. Withdrawn rows are excluded. Under SQL
               // comparison rules, a row whose IsResignationWithDraw is NULL also fails the <> 1
               // test and is skipped.
               string Query = "select top 1 * from EmployeeExitWorkFlow where EmployeeId=" + EmployeeId.ToString() + " and IsResignationWithDraw<>1 order by ResignationSubmittedOn desc";
		       // The empty string passed to the helper here is repeated on every helper call in
		       // this class.
		       DataTable objresignationworlflow = SmartOfficePayroll_ReturnDataTable(Query, "");
		       // With no qualifying resignation row there is nothing to compare, and control falls
		       // through to return true.
		       if(objresignationworlflow.Rows.Count>0)
               {
                    DataRow objResignation = objresignationworlflow.Rows[0];
                    // Each approval column counts as false when it is NULL, so a step that was
                    // never recorded is treated the same as one explicitly not approved.
                    Boolean IsHRManagerApproved = objResignation["IsHRManagerApproved"] !=System.DBNull.Value && System.Convert.ToBoolean(objResignation["IsHRManagerApproved"]);
                    Boolean IsAdminManagerApproved = objResignation["IsAdminManagerApproved"] !=System.DBNull.Value && System.Convert.ToBoolean(objResignation["IsAdminManagerApproved"]);
                    Boolean IsFincanceManagerApproved = objResignation["IsFincanceManagerApproved"] !=System.DBNull.Value && System.Convert.ToBoolean(objResignation["IsFincanceManagerApproved"]);
                    Boolean IsOperationManagerApproved = objResignation["IsOperationManagerApproved"] !=System.DBNull.Value && System.Convert.ToBoolean(objResignation["IsOperationManagerApproved"]);
                    // Primary manager approval is read like the others but, unlike them, is not
                    // gated by a policy flag below.
                    Boolean IsPrimaryManagerApproved = objResignation["IsPrimaryManagerApproved"] !=System.DBNull.Value && System.Convert.ToBoolean(objResignation["IsPrimaryManagerApproved"]);
                    // Primary manager approval is required in every case. HR, finance and
                    // operations approvals matter only when the policy sets the matching flag.
                    // Example: the policy requires HR only, and the row has HR and primary
                    // approved but finance not approved; the inner test is false, so the method
                    // returns true. If primary approval is missing, the result is false whatever
                    // the policy says.
                    if ((((System.Convert.ToBoolean(objEpolicy.IsHRManagerApprovalRequired) && IsHRManagerApproved==false) || 
                           (System.Convert.ToBoolean(objEpolicy.IsFinanceManagerApprovalRequired) && IsFincanceManagerApproved==false) ||
                           (System.Convert.ToBoolean(objEpolicy.IsOperationManagerApprovalRequired) && IsOperationManagerApproved==false))
                          || IsPrimaryManagerApproved==false))
                          {
                              return false;
                          }
               }
	        }
            // Reached when there is no policy, no qualifying workflow row, or every required
            // approval is present.
            return true;

        }
        /// <summary>
        /// Saves a settlement as a replacement in four steps that must stay in this order. Existing
        /// rows for the employee are deleted, the new row is inserted, the Employees record gets
        /// shortfall, settlement date and the done flag, and then pending advances are marked
        /// recovered. All steps share the connection opened here. If any step throws, the later
        /// steps are skipped and the exception reaches the caller after the connection is closed.
        /// </summary>
        public void AddEmployeeFinalSettlementDetails(EmployeeFinalSettlementDetails objEmployeeFinalSettlementDetails)
		{
			try
			{
				// The connection stays open across every statement below, including those run by
				// the helper methods called at the end, none of which opens one itself.
				OpenConnection();
				// Deleting first means this path keeps at most one settlement row per employee;
				// saving again for the same employee overwrites the earlier figures instead of
				// adding a second row.
				string Query = "delete from PRoll_EmployeeFinalSettlementDetails where EmployeeId=" + 
				objEmployeeFinalSettlementDetails.EmployeeId.ToString();
						SmartOfficePayroll_ExecuteNonQuery(Query, "");
                 // The values must be appended in the same order as the column list, one per
                 // column. Dates go in as yyyy-MM-dd text, and most ids and amounts are quoted.
                 // The six encash balances, ShortFallAmount and ExpenseClaimAmount are written
                 // unquoted, and text fields pass through EscapeSqlValue. A PayrollMonth equal to
                 // DateTime.MinValue is written as 1900-01-01, so an unset month is stored as that
                 // date instead of year 1. The LeaveTypeNEncashLeavedAmount properties fill the
                 // LeaveTypeNEncashLeaved columns.
                 Query = "INSERT INTO PRoll_EmployeeFinalSettlementDetails " +
						"(EmployeeId, SettlementDoneOn, ResginationSubmittedOn, DateOfLeaving, TotalNoticePeriodDays,NoticePeriodDaysServed, " +
						"ShortFallNotice, PayrollMonth1,PayrollMonth1DaysWorked, PayrollMonth2, PayrollMonth2DaysWorked, PayrollMonth3, " +
						"PayrollMonth3DaysWorked, EncachLeaveTypeId1,LeaveType1EncashLeaved, EncachLeaveTypeId2, LeaveType2EncashLeaved, " +
						"EncachLeaveTypeId3, LeaveType3EncashLeaved, EncachLeaveTypeId4,LeaveType4EncashLeaved, EncachLeaveTypeId5, LeaveType5EncashLeaved, " +
						"EncachLeaveTypeId6, LeaveType6EncashLeaved,PendingLoan1Id, PendingLoan1Amount, PendingLoan2Id, PendingLoan2Amount, PendingLoan3Id, PendingLoan3Amount, " +
						"PendingAdvance1Id, PendingAdvance1Amount, PendingAdvance2Id, PendingAdvance2Amount, PendingAdvance3Id, PendingAdvance3Amount,PayrollMonth1Amount,PayrollMonth2Amount,PayrollMonth3Amount,NoOfYears,GratuityAmount,PaymentMode,PendingLoanName1,PendingLoanName2,PendingLoanName3,PendingAdvanceName1,PendingAdvanceName2,PendingAdvanceName3,EncachLeaveTypeName1,EncachLeaveTypeName2,EncachLeaveTypeName3,EncachLeaveTypeName4,EncachLeaveTypeName5,EncachLeaveTypeName6,     AdditionalDeduction1Id,AdditionalDeduction1Name,AdditionalDeduction1Amount,AdditionalDeduction2Id,AdditionalDeduction2Name,AdditionalDeduction2Amount, AdditionalDeduction3Id,AdditionalDeduction3Name,AdditionalDeduction3Amount,LeaveType1EncashBalance,LeaveType2EncashBalance,LeaveType3EncashBalance,LeaveType4EncashBalance,LeaveType5EncashBalance,LeaveType6EncashBalance,EarningType1,EarningType2,EarningType3,ShortFallAmount,ReasonForLeaving,ExpenseClaimAmount) " +
						"Values ( " + objEmployeeFinalSettlementDetails.EmployeeId.ToString() + ", " +
						"'" + objEmployeeFinalSettlementDetails.SettlementDoneOn.ToString("yyyy-MM-dd") + "'," +
						"'" + objEmployeeFinalSettlementDetails.ResginationSubmittedOn.ToString("yyyy-MM-dd") +  "', " +
						"'" + objEmployeeFinalSettlementDetails.DateOfLeaving.ToString("yyyy-MM-dd") +  "', " +
						"'" + objEmployeeFinalSettlementDetails.TotalNoticePeriodDays.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.NoticePeriodDaysServed.ToString() + "'," +
						"'" + objEmployeeFinalSettlementDetails.ShortFallNotice.ToString() +  "', " +
						"'" + ((objEmployeeFinalSettlementDetails.PayrollMonth1==System.Convert.ToDateTime(System.DateTime.MinValue))? "1900-01-01":objEmployeeFinalSettlementDetails.PayrollMonth1.ToString("yyyy-MM-dd")) +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PayrollMonth1DaysWorked.ToString() +  "', " +
						 "'" + ((objEmployeeFinalSettlementDetails.PayrollMonth2==System.Convert.ToDateTime(System.DateTime.MinValue))? System.Convert.ToString("1900-01-01"):objEmployeeFinalSettlementDetails.PayrollMonth2.ToString("yyyy-MM-dd")) +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PayrollMonth2DaysWorked.ToString() +  "', " +
						"'" + ((objEmployeeFinalSettlementDetails.PayrollMonth3==System.Convert.ToDateTime(System.DateTime.MinValue))? System.Convert.ToString("1900-01-01"):objEmployeeFinalSettlementDetails.PayrollMonth3.ToString("yyyy-MM-dd")) +  "'," +
						"'" + objEmployeeFinalSettlementDetails.PayrollMonth3DaysWorked.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.EncachLeaveTypeId1.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.LeaveType1EncashLeavedAmount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.EncachLeaveTypeId2.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.LeaveType2EncashLeavedAmount.ToString() +  "'," +
						"'" + objEmployeeFinalSettlementDetails.EncachLeaveTypeId3.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.LeaveType3EncashLeavedAmount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.EncachLeaveTypeId4.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.LeaveType4EncashLeavedAmount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.EncachLeaveTypeId5.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.LeaveType5EncashLeavedAmount.ToString() +  "'," +
						"'" + objEmployeeFinalSettlementDetails.EncachLeaveTypeId6.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.LeaveType6EncashLeavedAmount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingLoan1Id.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingLoan1Amount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingLoan2Id.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingLoan2Amount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingLoan3Id.ToString() +  "'," +
						"'" + objEmployeeFinalSettlementDetails.PendingLoan3Amount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingAdvance1Id.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingAdvance1Amount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingAdvance2Id.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingAdvance2Amount.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingAdvance3Id.ToString() +  "', " +
						"'" + objEmployeeFinalSettlementDetails.PendingAdvance3Amount.ToString() + "'," +
						"'" + objEmployeeFinalSettlementDetails.PayrollMonth1Amount.ToString() + "'," +
						"'" + objEmployeeFinalSettlementDetails.PayrollMonth2Amount.ToString() + "'," +
						"'" + objEmployeeFinalSettlementDetails.PayrollMonth3Amount.ToString() + "'," +
						"'" + objEmployeeFinalSettlementDetails.NoOfYears.ToString()  + "'," +
						"'" + objEmployeeFinalSettlementDetails.GratuityAmount.ToString() + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.PaymentMode) + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.PendingLoanName1)  + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.PendingLoanName2)  + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.PendingLoanName3)  + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.PendingAdvanceName1)   + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.PendingAdvanceName2)  + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.PendingAdvanceName3)   + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EncachLeaveTypeName1) + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EncachLeaveTypeName2) + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EncachLeaveTypeName3) + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EncachLeaveTypeName4) + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EncachLeaveTypeName5) + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EncachLeaveTypeName6)  + "'," +
						"'" + objEmployeeFinalSettlementDetails.AdditionalDeduction1Id.ToString()  + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.AdditionalDeduction1Name)  + "'," +
						"'" + objEmployeeFinalSettlementDetails.AdditionalDeduction1Amount.ToString()  + "'," +
						"'" + objEmployeeFinalSettlementDetails.AdditionalDeduction2Id.ToString()  + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.AdditionalDeduction2Name)  + "'," +
						"'" + objEmployeeFinalSettlementDetails.AdditionalDeduction2Amount.ToString()  + "'," +
						"'" + objEmployeeFinalSettlementDetails.AdditionalDeduction3Id.ToString()  + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.AdditionalDeduction3Name)  + "'," +
						"'" + objEmployeeFinalSettlementDetails.AdditionalDeduction3Amount.ToString()  + "'," +
						"" + objEmployeeFinalSettlementDetails.LeaveType1EncashBalance.ToString() + "," +
						"" + objEmployeeFinalSettlementDetails.LeaveType2EncashBalance.ToString() + "," +
						"" + objEmployeeFinalSettlementDetails.LeaveType3EncashBalance.ToString() + "," +
						"" + objEmployeeFinalSettlementDetails.LeaveType4EncashBalance.ToString() + "," +
						"" + objEmployeeFinalSettlementDetails.LeaveType5EncashBalance.ToString() + "," +
						"" + objEmployeeFinalSettlementDetails.LeaveType6EncashBalance.ToString() + "," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EarningType1) + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EarningType2) + "'," +
						"'" + EscapeSqlValue(objEmployeeFinalSettlementDetails.EarningType3) + "'," +
						objEmployeeFinalSettlementDetails.ShortFallAmount.ToString() +  ",'" +
						EscapeSqlValue(objEmployeeFinalSettlementDetails.ReasonforLeaving) +  "'," +
						objEmployeeFinalSettlementDetails.ExpenseClaimAmount.ToString() +  ")";
				    // The insert runs only after the delete above, so it never collides with an
				    // earlier row for the same employee written through this method.
				    SmartOfficePayroll_ExecuteNonQuery(Query, "");
				// Stamps the employee's own record. Convert.ToInt16 limits EmployeeId and
				// ShortFallNotice to the Int16 range and throws OverflowException above 32767. It
				// also rounds a fractional ShortFallNotice half to even, so 2.5 becomes 2 and 3.5
				// becomes 4. The settlement date's time part is dropped by the yyyy-MM-dd format
				// in the update.
				EmployeesFinalSettlementUpdate(Convert.ToInt16(objEmployeeFinalSettlementDetails.EmployeeId),
				                               Convert.ToInt16(objEmployeeFinalSettlementDetails.ShortFallNotice),
				                               Convert.ToDateTime(objEmployeeFinalSettlementDetails.SettlementDoneOn),
				                               true);
						
						// Runs last, so advances are closed out only after both the settlement row
						// and the Employees update have been written.
						UpdateAdvanceDetailsForFullSettlement(objEmployeeFinalSettlementDetails);
			}
			finally
			{
				// Runs whether the statements above completed or one of them threw.
				CloseConnection();
			}
		}
		
		/// <summary>
		/// Closes out an employee's advances in three ordered steps. It flags every unrecovered
		/// installment as recovered in full settlement, deletes recovery rows from any earlier full
		/// settlement, then inserts up to three recovery rows from the PendingAdvance fields.
		/// Because of the delete, calling it again for the same employee leaves one set of recovery
		/// rows instead of piling them up. It relies on a connection already opened by the caller.
		/// </summary>
		public void UpdateAdvanceDetailsForFullSettlement(EmployeeFinalSettlementDetails objEmployeeFinalSettlementDetails)
		{
			// Only rows still at IsRecovered=0 change, so installments recovered earlier keep
			// their existing flags and never get IsRecoveredInFullSettlement set by this call.
			string Query= "update PRoll_EmployeeAdvancePaymentDetails set IsRecovered=1,IsRecoveredInFullSettlement=1 where IsRecovered=0 and EmployeeId=" + 
						objEmployeeFinalSettlementDetails.EmployeeId.ToString();
						SmartOfficePayroll_ExecuteNonQuery(Query, "");
			// Removes recovery rows written by a previous full settlement of the same employee, so
			// the inserts below replace them.
			Query = "Delete from  PRoll_ActualEmployeeAdvancePaymentDetails  " +
						"where IsRecoveredInFullSettlement=1 and EmployeeId=" + objEmployeeFinalSettlementDetails.EmployeeId.ToString();  
						SmartOfficePayroll_ExecuteNonQuery(Query, "");
			
				// The three advance slots are handled independently. A slot whose id or amount is
				// not above zero is skipped inside the insert method, so a settlement with one
				// pending advance writes one row.
				InsertActualEmployeeAdvancePaymentDetails(objEmployeeFinalSettlementDetails.PendingAdvance1Id,objEmployeeFinalSettlementDetails.EmployeeId,objEmployeeFinalSettlementDetails.PendingAdvance1Amount);
				InsertActualEmployeeAdvancePaymentDetails(objEmployeeFinalSettlementDetails.PendingAdvance2Id,objEmployeeFinalSettlementDetails.EmployeeId,objEmployeeFinalSettlementDetails.PendingAdvance2Amount);
				InsertActualEmployeeAdvancePaymentDetails(objEmployeeFinalSettlementDetails.PendingAdvance3Id,objEmployeeFinalSettlementDetails.EmployeeId,objEmployeeFinalSettlementDetails.PendingAdvance3Amount);
		}
		/// <summary>
		/// Records one advance recovery dated to the current month. Nothing is written unless both
		/// AdvanceId and AmountRecovered are greater than zero; this is how empty slots of a
		/// settlement are ignored. Like its caller, it uses whatever connection is already open.
		/// </summary>
		public void InsertActualEmployeeAdvancePaymentDetails(int AdvanceId,int EmployeeId,decimal AmountRecovered)
		{
		
			// Example: AdvanceId 4 with amount 0 writes nothing, AdvanceId 0 with amount 250
			// writes nothing, and AdvanceId 4 with amount 250 writes one row.
			if(AdvanceId>0 && AmountRecovered>0)
			{
				// RecoverMontYear is built as day 01 of the current local year and month, and
				// LastModifiedDate as the current local time to the second; both are wrapped in #
				// delimiters. IsRecoveredInFullSettlement is set to 1 so the delete in
				// UpdateAdvanceDetailsForFullSettlement finds these rows on the next run. Table 6
				// of the payslip query can then pick them up through RecoverMontYear.
				string Query="insert into "+
         		" PRoll_ActualEmployeeAdvancePaymentDetails(EmployeeId,AdvanceId,RecoverMontYear,AmountRecovered,LastModifiedDate,IsRecoveredInFullSettlement) " +
         		"values(" + EmployeeId.ToString() +"," +
				AdvanceId.ToString() + "," +
				"#" + System.DateTime.Now.ToString("yyyy-MM") + "-01#," +
				AmountRecovered.ToString() + ",#" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,1)";
				// Runs only inside the guard, so skipped slots cause no database call at all.
				SmartOfficePayroll_ExecuteNonQuery(Query, "");
       		}
		}
		/// <summary>
		/// Writes shortfall, settlement date and the done flag onto the Employees row with the
		/// given EmployeeId. When no employee matches, the update changes no rows and raises no
		/// error from SQL itself. It uses the caller's open connection.
		/// </summary>
		public void EmployeesFinalSettlementUpdate(int EmployeeId,int ShortFallInNotice,DateTime SettlementDate,Boolean IsFinalSettlementDone)
		{
			// The date is written as yyyy-MM-dd text, and the Boolean as its .NET text form, True
			// or False, inside quotes. ShortFallInNotice is written unquoted as an integer.
			string Query = "UPDATE Employees SET " +
					"   ShortFallInNotice = " + ShortFallInNotice.ToString() + ", " + 
					"SettlementDate = '" + SettlementDate.ToString("yyyy-MM-dd") + "', " + 
					"IsFinalSettlementDone = '" + IsFinalSettlementDone.ToString() + "' " + 
					"WHERE  EmployeeId = " + EmployeeId.ToString()  + " ";
			// A single statement, so all three columns change together for the matched employee.
			SmartOfficePayroll_ExecuteNonQuery(Query, "");
		}
		/// <summary>
		/// Loads one settlement by its own id. When no row matches, the object comes back as
		/// constructed. When a row matches, the fields are filled from it, but
		/// EmployeeFinalSettlementDetailsId is never read back and stays 0 either way.
		/// </summary>
		public EmployeeFinalSettlementDetails GetEmployeeFinalSettlementDetailsDetails
			(int EmployeeFinalSettlementDetailsId)
		{
			// The DataSet only carries the rows until they are copied into the object; it is
			// disposed in the finally block.
			DataSet Ds = new DataSet();
			EmployeeFinalSettlementDetails objEmployeeFinalSettlementDetails = 
				new EmployeeFinalSettlementDetails();
				// Set explicitly before the query runs, and no later line changes it.
				objEmployeeFinalSettlementDetails.EmployeeFinalSettlementDetailsId = 0;
			try
			{
				OpenConnection();
				// The integer parameter is formatted straight into the query, so no conversion can
				// fail here.
				string Query = " SELECT * FROM PRoll_EmployeeFinalSettlementDetails WHERE EmployeeFinalSettlementDetailsId = "
					+ EmployeeFinalSettlementDetailsId.ToString();
				// Fills the first table of Ds. If several rows came back, only the first would be
				// read below.
				SmartOfficePayroll_FillDataset(Query, "", Ds, "");
				// Closed as soon as the rows are in memory; the finally block calls
				// CloseConnection again on every path.
				CloseConnection();
				// An empty result skips all mapping and leaves every field as constructed.
				if(Ds.Tables[0].Rows.Count > 0)
				{
						// Columns read without a DBNull check must be non-null, because
						// Convert.ToInt32, ToDateTime, ToDecimal and ToInt16 throw on
						// DBNull.Value. This covers the dates, day counts, ids and amounts from
						// here to the guarded block.
						objEmployeeFinalSettlementDetails.EmployeeId = Convert.ToInt32(Ds.Tables[0].Rows[0]["EmployeeId"]);
						// Dates saved by AddEmployeeFinalSettlementDetails carry no time part,
						// since they were written as yyyy-MM-dd.
						objEmployeeFinalSettlementDetails.SettlementDoneOn = Convert.ToDateTime(Ds.Tables[0].Rows[0]["SettlementDoneOn"]);
						objEmployeeFinalSettlementDetails.ResginationSubmittedOn = Convert.ToDateTime(Ds.Tables[0].Rows[0]["ResginationSubmittedOn"]);
						objEmployeeFinalSettlementDetails.DateOfLeaving = Convert.ToDateTime(Ds.Tables[0].Rows[0]["DateOfLeaving"]);
						objEmployeeFinalSettlementDetails.TotalNoticePeriodDays = Convert.ToDecimal(Ds.Tables[0].Rows[0]["TotalNoticePeriodDays"]);
						objEmployeeFinalSettlementDetails.NoticePeriodDaysServed = Convert.ToDecimal(Ds.Tables[0].Rows[0]["NoticePeriodDaysServed"]);
						objEmployeeFinalSettlementDetails.PayrollMonth1Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth1Amount"]);
						objEmployeeFinalSettlementDetails.PayrollMonth2Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth2Amount"]);
						objEmployeeFinalSettlementDetails.PayrollMonth3Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth3Amount"]);
						
						// ShortFallNotice comes back as a decimal, although the Employees table
						// receives it rounded to an Int16 when the settlement is saved.
						objEmployeeFinalSettlementDetails.ShortFallNotice = Convert.ToDecimal(Ds.Tables[0].Rows[0]["ShortFallNotice"]);
						// A payroll month saved as DateTime.MinValue comes back as 1900-01-01, the
						// value the insert wrote in its place, not as MinValue.
						objEmployeeFinalSettlementDetails.PayrollMonth1 = Convert.ToDateTime(Ds.Tables[0].Rows[0]["PayrollMonth1"]);
						objEmployeeFinalSettlementDetails.PayrollMonth1DaysWorked = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth1DaysWorked"]);
						objEmployeeFinalSettlementDetails.PayrollMonth2 = Convert.ToDateTime(Ds.Tables[0].Rows[0]["PayrollMonth2"]);
						objEmployeeFinalSettlementDetails.PayrollMonth2DaysWorked = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth2DaysWorked"]);
						objEmployeeFinalSettlementDetails.PayrollMonth3 = Convert.ToDateTime(Ds.Tables[0].Rows[0]["PayrollMonth3"]);
						objEmployeeFinalSettlementDetails.PayrollMonth3DaysWorked = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth3DaysWorked"]);
						// Ids are read with Convert.ToInt16, so a stored id outside the Int16
						// range throws OverflowException.
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId1 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId1"]);
						// The LeaveTypeNEncashLeaved columns map onto the
						// LeaveTypeNEncashLeavedAmount properties, matching the insert's mapping
						// in reverse.
						objEmployeeFinalSettlementDetails.LeaveType1EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType1EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId2 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId2"]);
						objEmployeeFinalSettlementDetails.LeaveType2EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType2EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId3 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId3"]);
						objEmployeeFinalSettlementDetails.LeaveType3EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType3EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId4 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId4"]);
						objEmployeeFinalSettlementDetails.LeaveType4EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType4EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId5 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId5"]);
						objEmployeeFinalSettlementDetails.LeaveType5EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType5EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId6 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId6"]);
						objEmployeeFinalSettlementDetails.LeaveType6EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType6EncashLeaved"]);
						objEmployeeFinalSettlementDetails.PendingLoan1Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingLoan1Id"]);
						objEmployeeFinalSettlementDetails.PendingLoan1Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingLoan1Amount"]);
						objEmployeeFinalSettlementDetails.PendingLoan2Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingLoan2Id"]);
						objEmployeeFinalSettlementDetails.PendingLoan2Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingLoan2Amount"]);
						objEmployeeFinalSettlementDetails.PendingLoan3Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingLoan3Id"]);
						objEmployeeFinalSettlementDetails.PendingLoan3Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingLoan3Amount"]);
						objEmployeeFinalSettlementDetails.PendingAdvance1Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingAdvance1Id"]);
						objEmployeeFinalSettlementDetails.PendingAdvance1Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingAdvance1Amount"]);
						objEmployeeFinalSettlementDetails.PendingAdvance2Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingAdvance2Id"]);
						objEmployeeFinalSettlementDetails.PendingAdvance2Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingAdvance2Amount"]);
						objEmployeeFinalSettlementDetails.PendingAdvance3Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingAdvance3Id"]);
						objEmployeeFinalSettlementDetails.PendingAdvance3Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingAdvance3Amount"]);
						// From here on, most columns are NULL-guarded: numbers default to 0 and
						// names to an empty string.
						objEmployeeFinalSettlementDetails.NoOfYears = Ds.Tables[0].Rows[0]["NoOfYears"] == DBNull.Value ? 0 : Convert.ToInt32(Ds.Tables[0].Rows[0]["NoOfYears"]);
						objEmployeeFinalSettlementDetails.GratuityAmount = Ds.Tables[0].Rows[0]["GratuityAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["GratuityAmount"]);
						objEmployeeFinalSettlementDetails.ExpenseClaimAmount = Ds.Tables[0].Rows[0]["ExpenseClaimAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["ExpenseClaimAmount"]);
						// A NULL PaymentMode is read as "Bank", unlike the other text columns,
						// which fall back to an empty string.
						objEmployeeFinalSettlementDetails.PaymentMode = Ds.Tables[0].Rows[0]["PaymentMode"] == DBNull.Value ? "Bank" : Convert.ToString(Ds.Tables[0].Rows[0]["PaymentMode"]);
						
						// Loan, advance and leave-type names are guarded the same way, so a
						// settlement saved without them still loads.
						objEmployeeFinalSettlementDetails.PendingLoanName1 = Ds.Tables[0].Rows[0]["PendingLoanName1"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingLoanName1"]);
						objEmployeeFinalSettlementDetails.PendingLoanName2 = Ds.Tables[0].Rows[0]["PendingLoanName2"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingLoanName2"]);
						objEmployeeFinalSettlementDetails.PendingLoanName3 = Ds.Tables[0].Rows[0]["PendingLoanName3"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingLoanName3"]);
						objEmployeeFinalSettlementDetails.PendingAdvanceName1 = Ds.Tables[0].Rows[0]["PendingAdvanceName1"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingAdvanceName1"]);
						objEmployeeFinalSettlementDetails.PendingAdvanceName2 = Ds.Tables[0].Rows[0]["PendingAdvanceName2"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingAdvanceName2"]);
						objEmployeeFinalSettlementDetails.PendingAdvanceName3 = Ds.Tables[0].Rows[0]["PendingAdvanceName3"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingAdvanceName3"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName1 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName1"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName1"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName2 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName2"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName2"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName3 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName3"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName3"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName4 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName4"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName4"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName5 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName5"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName5"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName6 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName6"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName6"]);
						
						// The deduction names need no guard, because Convert.ToString of
						// DBNull.Value returns an empty string. The ids and amounts beside them
						// are unguarded and throw when NULL.
						objEmployeeFinalSettlementDetails.AdditionalDeduction1Name = Convert.ToString(Ds.Tables[0].Rows[0]["AdditionalDeduction1Name"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction1Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["AdditionalDeduction1Id"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction1Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["AdditionalDeduction1Amount"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction2Name = Convert.ToString(Ds.Tables[0].Rows[0]["AdditionalDeduction2Name"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction2Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["AdditionalDeduction2Id"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction2Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["AdditionalDeduction2Amount"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction3Name = Convert.ToString(Ds.Tables[0].Rows[0]["AdditionalDeduction3Name"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction3Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["AdditionalDeduction3Id"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction3Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["AdditionalDeduction3Amount"]);
						// Encash balances, which the insert writes unquoted, default to 0 when
						// NULL.
						objEmployeeFinalSettlementDetails.LeaveType1EncashBalance = Ds.Tables[0].Rows[0]["LeaveType1EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType1EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType2EncashBalance = Ds.Tables[0].Rows[0]["LeaveType2EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType2EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType3EncashBalance = Ds.Tables[0].Rows[0]["LeaveType3EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType3EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType4EncashBalance = Ds.Tables[0].Rows[0]["LeaveType4EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType4EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType5EncashBalance = Ds.Tables[0].Rows[0]["LeaveType5EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType5EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType6EncashBalance = Ds.Tables[0].Rows[0]["LeaveType6EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType6EncashBalance"]);
						// ShortFallAmount is guarded here, while ShortFallNotice above is not.
						objEmployeeFinalSettlementDetails.ShortFallAmount = Ds.Tables[0].Rows[0]["ShortFallAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["ShortFallAmount"]);
						objEmployeeFinalSettlementDetails.EarningType1 = Ds.Tables[0].Rows[0]["EarningType1"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EarningType1"]);
						objEmployeeFinalSettlementDetails.EarningType2 = Ds.Tables[0].Rows[0]["EarningType2"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EarningType2"]);
						objEmployeeFinalSettlementDetails.EarningType3 = Ds.Tables[0].Rows[0]["EarningType3"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EarningType3"]);
						// ReasonforLeaving is read in this lookup; the lookup by employee id does
						// not read it.
						objEmployeeFinalSettlementDetails.ReasonforLeaving = Ds.Tables[0].Rows[0]["ReasonforLeaving"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["ReasonforLeaving"]);
						
				}
			}
			finally
			{
				// Runs on every path, including a failed fill or a conversion that throws part-way
				// through the mapping.
				Ds.Dispose();
				CloseConnection();
			}
			// Never null; a missing row shows up only as fields left at their constructed values.
			return objEmployeeFinalSettlementDetails;
		}
		/// <summary>
		/// Maps the same columns as the lookup by settlement id, except ReasonforLeaving, which
		/// stays as constructed. It selects by EmployeeId, which arrives as a string and passes
		/// through SqlNumber. Settlements saved through AddEmployeeFinalSettlementDetails leave at
		/// most one row per employee; if more exist, only the first returned is read.
		/// </summary>
		public EmployeeFinalSettlementDetails GetEmployeeFinalSettlementDetailsDetailsByEmployeeId
			(string EmployeeId)
		{
			DataSet Ds = new DataSet();
			EmployeeFinalSettlementDetails objEmployeeFinalSettlementDetails = 
				new EmployeeFinalSettlementDetails();
				// As in the other lookup, the id is never taken from the row and stays 0.
				objEmployeeFinalSettlementDetails.EmployeeFinalSettlementDetailsId = 0;
			try
			{
				OpenConnection();
				// A non-numeric EmployeeId becomes NULL, the comparison matches nothing, and the
				// method returns the unfilled object.
				string Query = " SELECT * FROM PRoll_EmployeeFinalSettlementDetails WHERE EmployeeId = "
					+ SqlNumber(EmployeeId);
				SmartOfficePayroll_FillDataset(Query, "", Ds, "");
				// Same early close as the other lookup; the finally block closes again.
				CloseConnection();
				if(Ds.Tables[0].Rows.Count > 0)
				{
						// Unguarded columns from here to the guarded block throw on NULL, exactly
						// as in the lookup by settlement id.
						objEmployeeFinalSettlementDetails.EmployeeId = Convert.ToInt32(Ds.Tables[0].Rows[0]["EmployeeId"]);
						objEmployeeFinalSettlementDetails.SettlementDoneOn = Convert.ToDateTime(Ds.Tables[0].Rows[0]["SettlementDoneOn"]);
						objEmployeeFinalSettlementDetails.ResginationSubmittedOn = Convert.ToDateTime(Ds.Tables[0].Rows[0]["ResginationSubmittedOn"]);
						objEmployeeFinalSettlementDetails.DateOfLeaving = Convert.ToDateTime(Ds.Tables[0].Rows[0]["DateOfLeaving"]);
						objEmployeeFinalSettlementDetails.TotalNoticePeriodDays = Convert.ToDecimal(Ds.Tables[0].Rows[0]["TotalNoticePeriodDays"]);
						objEmployeeFinalSettlementDetails.NoticePeriodDaysServed = Convert.ToDecimal(Ds.Tables[0].Rows[0]["NoticePeriodDaysServed"]);
						objEmployeeFinalSettlementDetails.PayrollMonth1Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth1Amount"]);
						objEmployeeFinalSettlementDetails.PayrollMonth2Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth2Amount"]);
						objEmployeeFinalSettlementDetails.PayrollMonth3Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth3Amount"]);
						
						objEmployeeFinalSettlementDetails.ShortFallNotice = Convert.ToDecimal(Ds.Tables[0].Rows[0]["ShortFallNotice"]);
						objEmployeeFinalSettlementDetails.PayrollMonth1 = Convert.ToDateTime(Ds.Tables[0].Rows[0]["PayrollMonth1"]);
						objEmployeeFinalSettlementDetails.PayrollMonth1DaysWorked = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth1DaysWorked"]);
						objEmployeeFinalSettlementDetails.PayrollMonth2 = Convert.ToDateTime(Ds.Tables[0].Rows[0]["PayrollMonth2"]);
						objEmployeeFinalSettlementDetails.PayrollMonth2DaysWorked = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth2DaysWorked"]);
						objEmployeeFinalSettlementDetails.PayrollMonth3 = Convert.ToDateTime(Ds.Tables[0].Rows[0]["PayrollMonth3"]);
						objEmployeeFinalSettlementDetails.PayrollMonth3DaysWorked = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PayrollMonth3DaysWorked"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId1 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId1"]);
						objEmployeeFinalSettlementDetails.LeaveType1EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType1EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId2 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId2"]);
						objEmployeeFinalSettlementDetails.LeaveType2EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType2EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId3 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId3"]);
						objEmployeeFinalSettlementDetails.LeaveType3EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType3EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId4 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId4"]);
						objEmployeeFinalSettlementDetails.LeaveType4EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType4EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId5 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId5"]);
						objEmployeeFinalSettlementDetails.LeaveType5EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType5EncashLeaved"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeId6 = Convert.ToInt16(Ds.Tables[0].Rows[0]["EncachLeaveTypeId6"]);
						objEmployeeFinalSettlementDetails.LeaveType6EncashLeavedAmount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType6EncashLeaved"]);
						objEmployeeFinalSettlementDetails.PendingLoan1Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingLoan1Id"]);
						objEmployeeFinalSettlementDetails.PendingLoan1Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingLoan1Amount"]);
						objEmployeeFinalSettlementDetails.PendingLoan2Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingLoan2Id"]);
						objEmployeeFinalSettlementDetails.PendingLoan2Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingLoan2Amount"]);
						objEmployeeFinalSettlementDetails.PendingLoan3Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingLoan3Id"]);
						objEmployeeFinalSettlementDetails.PendingLoan3Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingLoan3Amount"]);
						objEmployeeFinalSettlementDetails.PendingAdvance1Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingAdvance1Id"]);
						objEmployeeFinalSettlementDetails.PendingAdvance1Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingAdvance1Amount"]);
						objEmployeeFinalSettlementDetails.PendingAdvance2Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingAdvance2Id"]);
						objEmployeeFinalSettlementDetails.PendingAdvance2Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingAdvance2Amount"]);
						objEmployeeFinalSettlementDetails.PendingAdvance3Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["PendingAdvance3Id"]);
						objEmployeeFinalSettlementDetails.PendingAdvance3Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["PendingAdvance3Amount"]);
						// NULL defaults match the other lookup: 0 for NoOfYears, GratuityAmount
						// and ExpenseClaimAmount, and "Bank" for PaymentMode.
						objEmployeeFinalSettlementDetails.NoOfYears = Ds.Tables[0].Rows[0]["NoOfYears"] == DBNull.Value ? 0 : Convert.ToInt32(Ds.Tables[0].Rows[0]["NoOfYears"]);
						objEmployeeFinalSettlementDetails.GratuityAmount = Ds.Tables[0].Rows[0]["GratuityAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["GratuityAmount"]);
						objEmployeeFinalSettlementDetails.PaymentMode = Ds.Tables[0].Rows[0]["PaymentMode"] == DBNull.Value ? "Bank" : Convert.ToString(Ds.Tables[0].Rows[0]["PaymentMode"]);
						objEmployeeFinalSettlementDetails.ExpenseClaimAmount = Ds.Tables[0].Rows[0]["ExpenseClaimAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["ExpenseClaimAmount"]);
						
						// Name columns fall back to an empty string when NULL.
						objEmployeeFinalSettlementDetails.PendingLoanName1 = Ds.Tables[0].Rows[0]["PendingLoanName1"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingLoanName1"]);
						objEmployeeFinalSettlementDetails.PendingLoanName2 = Ds.Tables[0].Rows[0]["PendingLoanName2"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingLoanName2"]);
						objEmployeeFinalSettlementDetails.PendingLoanName3 = Ds.Tables[0].Rows[0]["PendingLoanName3"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingLoanName3"]);
						
						objEmployeeFinalSettlementDetails.PendingAdvanceName1 = Ds.Tables[0].Rows[0]["PendingAdvanceName1"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingAdvanceName1"]);
						objEmployeeFinalSettlementDetails.PendingAdvanceName2 = Ds.Tables[0].Rows[0]["PendingAdvanceName2"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingAdvanceName2"]);
						objEmployeeFinalSettlementDetails.PendingAdvanceName3 = Ds.Tables[0].Rows[0]["PendingAdvanceName3"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["PendingAdvanceName3"]);
						
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName1 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName1"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName1"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName2 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName2"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName2"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName3 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName3"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName3"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName4 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName4"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName4"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName5 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName5"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName5"]);
						objEmployeeFinalSettlementDetails.EncachLeaveTypeName6 = Ds.Tables[0].Rows[0]["EncachLeaveTypeName6"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EncachLeaveTypeName6"]);
						
						// Deduction names turn NULL into empty strings through Convert.ToString,
						// while their ids and amounts throw on NULL.
						objEmployeeFinalSettlementDetails.AdditionalDeduction1Name = Convert.ToString(Ds.Tables[0].Rows[0]["AdditionalDeduction1Name"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction1Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["AdditionalDeduction1Id"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction1Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["AdditionalDeduction1Amount"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction2Name = Convert.ToString(Ds.Tables[0].Rows[0]["AdditionalDeduction2Name"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction2Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["AdditionalDeduction2Id"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction2Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["AdditionalDeduction2Amount"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction3Name = Convert.ToString(Ds.Tables[0].Rows[0]["AdditionalDeduction3Name"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction3Id = Convert.ToInt16(Ds.Tables[0].Rows[0]["AdditionalDeduction3Id"]);
						objEmployeeFinalSettlementDetails.AdditionalDeduction3Amount = Convert.ToDecimal(Ds.Tables[0].Rows[0]["AdditionalDeduction3Amount"]);
						// Balances, earning types and ShortFallAmount use the same NULL defaults
						// as the other lookup.
						objEmployeeFinalSettlementDetails.LeaveType1EncashBalance = Ds.Tables[0].Rows[0]["LeaveType1EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType1EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType2EncashBalance = Ds.Tables[0].Rows[0]["LeaveType2EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType2EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType3EncashBalance = Ds.Tables[0].Rows[0]["LeaveType3EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType3EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType4EncashBalance = Ds.Tables[0].Rows[0]["LeaveType4EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType4EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType5EncashBalance = Ds.Tables[0].Rows[0]["LeaveType5EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType5EncashBalance"]);
						objEmployeeFinalSettlementDetails.LeaveType6EncashBalance = Ds.Tables[0].Rows[0]["LeaveType6EncashBalance"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["LeaveType6EncashBalance"]);
						objEmployeeFinalSettlementDetails.EarningType1 = Ds.Tables[0].Rows[0]["EarningType1"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EarningType1"]);
						objEmployeeFinalSettlementDetails.EarningType2 = Ds.Tables[0].Rows[0]["EarningType2"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EarningType2"]);
						objEmployeeFinalSettlementDetails.EarningType3 = Ds.Tables[0].Rows[0]["EarningType3"] == DBNull.Value ? "" : Convert.ToString(Ds.Tables[0].Rows[0]["EarningType3"]);
						objEmployeeFinalSettlementDetails.ShortFallAmount = Ds.Tables[0].Rows[0]["ShortFallAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(Ds.Tables[0].Rows[0]["ShortFallAmount"]);
				}
			}
			finally
			{
				Ds.Dispose();
				CloseConnection();
			}
			// Never null; with no match, the object holds only its constructed values and id 0.
			return objEmployeeFinalSettlementDetails;
		}
		
		
		
		/// <summary>
		/// Returns the total of recovered installments for one advance, from the employee's salary
		/// hold date onward, or 0 when no hold date is set. Both ids arrive as strings and pass
		/// through SqlNumber. The method opens no connection, so the caller must have one open.
		/// </summary>
		public decimal GetHoldMonthPremiumAmount(string EmployeeId,string Id)
		{
			// A non-numeric EmployeeId becomes NULL here and matches no employee.
			string Query = "Select FinalSettlementSalaryHoldFrom From Employees Where EmployeeId=" + SqlNumber(EmployeeId);
			// The hold date read here is the only input that decides whether the sum query runs.
			DateTime SalaryHoldingDate =  SmartOfficePayroll_ExecuteScalarDateTime(Query, "");
			Decimal Amount;
			Amount=0;
			// A hold date in year 1900 counts as no hold, so the sum query is skipped and the
			// result stays 0.
			if(SalaryHoldingDate.Year !=1900)
			{
				// Sums AmountToRecover over installments already recovered whose RecoverMontYear
				// is on or after the hold date. Because one AdvanceId and one EmployeeId are
				// fixed, the grouping yields at most one row. Example: recovered installments of
				// 300 and 200 for that advance, both after the hold date, give 500.
				Query = "SELECT  SUM(AmountToRecover) as Amount FROM PRoll_Advance " +
						"INNER JOIN PRoll_EmployeeAdvancePaymentDetails ON PRoll_Advance.AdvanceId = PRoll_EmployeeAdvancePaymentDetails.AdvanceId " +
						" where   RecoverMontYear>=#" + SalaryHoldingDate.ToString("yyyy-MM-dd") + "#" +
						" and IsRecovered='true' and PRoll_EmployeeAdvancePaymentDetails.AdvanceId=" + SqlNumber(Id) + " and EmployeeId=" + SqlNumber(EmployeeId) + 
						" group by PRoll_Advance.AdvanceName,PRoll_Advance.AdvanceId  ";
				// The summed value replaces the initial 0.
				Amount = SmartOfficePayroll_ExecuteScalarDecimal(Query, "");
			}
			// Either 0 from the no-hold branch or the value returned by the scalar helper.
			return Amount;
		}
		
		
		
		/// <summary>
		/// Returns every settlement row, converted to objects by CommonFunction.ConvertDataTable.
		/// Only the listed columns are selected, so names, payroll amounts, gratuity, deductions,
		/// balances and the other unlisted columns are absent from the table being converted.
		/// </summary>
		public List<EmployeeFinalSettlementDetails> GetEmployeeFinalSettlementDetails()
		{
			DataSet Ds = new DataSet();
			List<EmployeeFinalSettlementDetails> lstEmployeeFinalSettlementDetails = new List<EmployeeFinalSettlementDetails>();
			try
			{
				OpenConnection();
				// There is no WHERE clause, so every settlement in the table is returned, in no
				// stated order.
				string Query = "SELECT EmployeeFinalSettlementDetailsId, EmployeeId, " +
						"SettlementDoneOn, ResginationSubmittedOn, DateOfLeaving, " +
						"TotalNoticePeriodDays, NoticePeriodDaysServed, " +
						"ShortFallNotice, PayrollMonth1, PayrollMonth1DaysWorked, " +
						"PayrollMonth2, PayrollMonth2DaysWorked, PayrollMonth3, " +
						"PayrollMonth3DaysWorked, EncachLeaveTypeId1, " +
						"LeaveType1EncashLeaved, EncachLeaveTypeId2, LeaveType2EncashLeaved, " +
						"EncachLeaveTypeId3, LeaveType3EncashLeaved, EncachLeaveTypeId4, " +
						"LeaveType4EncashLeaved, EncachLeaveTypeId5, LeaveType5EncashLeaved, " +
						"EncachLeaveTypeId6, LeaveType6EncashLeaved, PendingLoan1Id, " +
						"PendingLoan1Amount, PendingLoan2Id, PendingLoan2Amount, " +
						"PendingLoan3Id, PendingLoan3Amount, PendingAdvance1Id, " +
						"PendingAdvance1Amount, PendingAdvance2Id, PendingAdvance2Amount, " +
						"PendingAdvance3Id, PendingAdvance3Amount " + 
						"FROM  PRoll_EmployeeFinalSettlementDetails ";
				// Fills Ds.Tables[0], the table handed to the converter below.
				SmartOfficePayroll_FillDataset(Query, "", Ds, "");
				// The converted list replaces the empty list created above.
				lstEmployeeFinalSettlementDetails = CommonFunction.ConvertDataTable<EmployeeFinalSettlementDetails>(Ds.Tables[0]);
			}
			finally
			{
				Ds.Dispose();
				CloseConnection();
			}
			// Returns an empty list only if the initial value survives, which does not happen once
			// the conversion runs.
			return lstEmployeeFinalSettlementDetails;
		}
		
		/// <summary>
		/// Runs the same column list as GetEmployeeFinalSettlementDetails, but returns the filled
		/// DataTable itself instead of converting it to objects.
		/// </summary>
		public DataTable GetEmployeeFinalSettlementDetailsDataTable()
		{
			DataSet Ds = new DataSet();
			List<EmployeeFinalSettlementDetails> lstEmployeeFinalSettlementDetails = new List<EmployeeFinalSettlementDetails>();
			try
			{
				OpenConnection();
				// Same unfiltered column list as the list method, so both return the same rows.
				string Query = "SELECT EmployeeFinalSettlementDetailsId, EmployeeId, " +
						"SettlementDoneOn, ResginationSubmittedOn, DateOfLeaving, " +
						"TotalNoticePeriodDays, NoticePeriodDaysServed, " +
						"ShortFallNotice, PayrollMonth1, PayrollMonth1DaysWorked, " +
						"PayrollMonth2, PayrollMonth2DaysWorked, PayrollMonth3, " +
						"PayrollMonth3DaysWorked, EncachLeaveTypeId1, " +
						"LeaveType1EncashLeaved, EncachLeaveTypeId2, LeaveType2EncashLeaved, " +
						"EncachLeaveTypeId3, LeaveType3EncashLeaved, EncachLeaveTypeId4, " +
						"LeaveType4EncashLeaved, EncachLeaveTypeId5, LeaveType5EncashLeaved, " +
						"EncachLeaveTypeId6, LeaveType6EncashLeaved, PendingLoan1Id, " +
						"PendingLoan1Amount, PendingLoan2Id, PendingLoan2Amount, " +
						"PendingLoan3Id, PendingLoan3Amount, PendingAdvance1Id, " +
						"PendingAdvance1Amount, PendingAdvance2Id, PendingAdvance2Amount, " +
						"PendingAdvance3Id, PendingAdvance3Amount " + 
						"FROM  PRoll_EmployeeFinalSettlementDetails ";
				// Fills Ds.Tables[0], the table that is returned.
				SmartOfficePayroll_FillDataset(Query, "", Ds, "");
			}
			finally
			{
				Ds.Dispose();
				CloseConnection();
			}
			return Ds.Tables[0];
		}
		
		/// <summary>
		/// Collects the data for full-and-final payslips into one DataSet of eleven tables, added
		/// in a fixed order as tables 0 to 10. They are: earning heads, PF/ESI/PT deductions,
		/// additional earnings, deduction heads, combined additional deductions, loan recoveries,
		/// advance recoveries, leave encashment, gratuity, present days, and the settlement row
		/// with all employee columns. FilterExpression is pasted into every WHERE clause, so it
		/// must be valid against each query's joins. Every query joins Employees, but EmployeeId
		/// exists in several joined tables, so the condition needs qualified names such as
		/// Employees.EmployeeId.
		/// </summary>
		public DataSet GetEmployeeFullAndFinalSetlementPayslip(string FilterExpression)
		{
			DataSet Ds = new DataSet();
			try
			{
			    PRoll_MonthManagement objPRollMonth = new PRoll_MonthManagement();
                // Status is read before the connection opens; it only decides below which
                // present-days query builds table 9.
                int Status = objPRollMonth.GetFirstdayOfMonth();
				// One connection serves all eleven fills and is closed in the finally block.
				OpenConnection();
				// Table 0: one row per earning head per payroll month whose net earnings row is on
				// stop, with company and department details joined in.
				string Query = "SELECT Employees.EmployeeId,Employees.FinancialInstitutionId,Employees.IsPFNo,Employees.IsESINo, PRoll_SalaryHeads.SalaryHeadPrintName, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.DOR, "+
					"Employees.PANNo, Employees.PFNo, Employees.Designation, Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.BankAccountNumber, Employees.UANNo, Employees.ESINo, "+
					"Employees.SalaryStructureId, Companies.CompanySName, Companies.CompanyAddress, Departments.DepartmentSName "+
					"FROM ((((Employees INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) "+
					"INNER JOIN PRoll_EmployeeActualEarningSalaryHeads ON (PRoll_EmployeeNetEarnings.PayrollMonth = PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear) AND (Employees.EmployeeId = PRoll_EmployeeActualEarningSalaryHeads.EmployeeId)) "+
					"INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Companies ON "+
					"Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId " +
					 " where " + FilterExpression + " and IsSalaryOnStop=1";
				// Each result gets a new DataTable that is added to Ds immediately after filling,
				// which fixes its index.
				DataTable DtEmployeeSalaryStructure = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeSalaryStructure, "");
				Ds.Tables.Add(DtEmployeeSalaryStructure);
				
				// Table 1: statutory deductions per month, matched to net earnings where
				// SalaryMonthYear equals PayrollMonth, limited to months on stop.
				Query = "SELECT " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.PF_EmployeePFAmount, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.PF_EmployeeVolPFAmount, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeESIAmount, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.LWFEmployeeContri, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.PTAmount, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.TotalTaxDeducted, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.OneTimeTax, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.SupplementaryEmployeePFAmount, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.SupplementaryEmployeeESIAmount, " +
						"PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear, " +
						"PRoll_EmployeeNetEarnings.PayrollMonth, " +
						"Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.DOR, Employees.DOC, Employees.SalaryStructureId, Employees.CompanyId, " +
						"Employees.DepartmentId, Employees.Designation, Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, " +
						"Employees.BankAccountNumber, Employees.ESINo, Employees.PANNo, Employees.PFNo " +
						"FROM (Employees INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON " +
						"Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId) INNER JOIN PRoll_EmployeeNetEarnings ON " +
						"(Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) AND " +
						"(PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) " +
						"where " + FilterExpression + " and IsSalaryOnStop='true' ";
				DataTable DtEmployee_PF_ESI_PT= new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployee_PF_ESI_PT, "");
				Ds.Tables.Add(DtEmployee_PF_ESI_PT);

				// Table 2: additional earnings paid in months on stop, with each earning's name.
				Query = "SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.DOJ, Employees.DOR, Employees.PANNo, Employees.PFNo, "+
					"PRoll_ActualEmployeeAdditionalEarning.Amount, PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId, proll_additionalEarning.AdditionalEarningName " +
					"FROM (PRoll_EmployeeNetEarnings INNER JOIN (PRoll_ActualEmployeeAdditionalEarning INNER JOIN Employees ON " +
					"PRoll_ActualEmployeeAdditionalEarning.EmployeeId = Employees.EmployeeId) ON (Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) AND " +
					"(PRoll_EmployeeNetEarnings.PayrollMonth = PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear)) INNER JOIN " +
					"PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId " +
					"where  " + FilterExpression + " and PRoll_EmployeeNetEarnings.IsSalaryOnStop = 'true' ";
				DataTable DtEmployeeAdditionalEarning = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeAdditionalEarning, "");
				Ds.Tables.Add(DtEmployeeAdditionalEarning);
				
				// Table 3: deduction heads per month on stop, the deduction counterpart of table
				// 0.
				Query = "SELECT " +
						"Employees.EmployeeId, PRoll_SalaryHeads.SalaryHeadPrintName, PRoll_SalaryHeads.SalaryHeadName, " +
						"PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadAmount, " +
						"Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.DOR, Employees.PANNo, Employees.PFNo " +
						"FROM ((Employees INNER JOIN PRoll_EmployeeActualDeductionSalaryHeads ON " +
						"Employees.EmployeeId = PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId) INNER JOIN " +
						"PRoll_EmployeeNetEarnings ON (PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth) " +
						"AND (PRoll_EmployeeNetEarnings.EmployeeId = PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId) AND " +
						"(Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) AND " +
						"(Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)) INNER JOIN PRoll_SalaryHeads ON " +
						"PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
						"where " + FilterExpression + " and IsSalaryOnStop='true'";
				DataTable DtEmployeeSalaryDeduction = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeSalaryDeduction, "");
				Ds.Tables.Add(DtEmployeeSalaryDeduction);
				
				// Additional deductions actually taken in payroll months that are on stop.
				Query = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.DOJ, Employees.EmployeeName, Employees.DOR, Employees.PFNo, Employees.PFNo, " +
						"PRoll_AdditionalDeductions.AdditionalDeductionName, PRoll_ActualEmployeeAdditionalDeduction.Amount " +
						"FROM (Employees INNER JOIN PRoll_EmployeeNetEarnings ON (Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) AND " +
						"(Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)) INNER JOIN (PRoll_ActualEmployeeAdditionalDeduction INNER JOIN " +
						"PRoll_AdditionalDeductions ON PRoll_ActualEmployeeAdditionalDeduction.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId) " +
						"ON (PRoll_ActualEmployeeAdditionalDeduction.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) AND (PRoll_EmployeeNetEarnings.PayrollMonth = " +
						"PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear) " +
						"WHERE " + FilterExpression + " and PRoll_EmployeeNetEarnings.IsSalaryOnStop = 'true'";
						
				// Employee-level additional deductions flagged for inclusion in the settlement;
				// these are not tied to any payroll month or to stopped salary.
				string Query1= "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.DOJ, Employees.EmployeeName, Employees.DOR, Employees.PFNo, Employees.PFNo, " +
						"PRoll_AdditionalDeductions.AdditionalDeductionName, PRoll_EmployeeAdditionalDeductions.Amount " +
						"FROM PRoll_AdditionalDeductions INNER JOIN " +
						"(Employees INNER JOIN PRoll_EmployeeAdditionalDeductions ON Employees.EmployeeId = PRoll_EmployeeAdditionalDeductions.EmployeeId) " +
						"ON PRoll_AdditionalDeductions.AdditionalDeductionId = PRoll_EmployeeAdditionalDeductions.AdditionalDeductionId  " +
						"Where " + FilterExpression + " and PRoll_EmployeeAdditionalDeductions.IsIncludeInFFS = 'true' " ;
				// The two deduction results are filled into separate tables and then combined into
				// a single table 4.
				DataTable DtEmployeeAdditionalDeduction = new DataTable();
				DataTable DtEmployeeAdditionalDeductionFinalSett= new DataTable();

				
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeAdditionalDeduction, "");
				SmartOfficePayroll_FillDataTable(Query1, "", DtEmployeeAdditionalDeductionFinalSett, "");
				// DataTable.Merge without primary keys appends rows and matches columns by name.
				// Table 4 therefore lists the flagged deductions first and the monthly ones after
				// them, with any duplicates kept.
				DtEmployeeAdditionalDeductionFinalSett.Merge(DtEmployeeAdditionalDeduction);
				

				// Only the merged table is added, so both deduction sources share index 4.
				Ds.Tables.Add(DtEmployeeAdditionalDeductionFinalSett);
				
				// Table 5: loan installments recovered in months on stop, with the loan name.
				Query = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.DOR, Employees.PANNo, Employees.PFNo, " +
						"PRoll_ActualEmployeeLoanPaymentDetails_1.AmountRecovered, PRoll_Loan.LoanName " +
						"FROM PRoll_Loan INNER JOIN " +
						"(PRoll_ActualEmployeeLoanPaymentDetails AS PRoll_ActualEmployeeLoanPaymentDetails_1 INNER JOIN " +
						"(Employees INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) ON " +
						"(PRoll_EmployeeNetEarnings.PayrollMonth = PRoll_ActualEmployeeLoanPaymentDetails_1.RecoverMontYear) AND " +
						"(PRoll_ActualEmployeeLoanPaymentDetails_1.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId)) ON " +
						"(PRoll_Loan.LoanId = PRoll_ActualEmployeeLoanPaymentDetails_1.LoanId) AND (PRoll_ActualEmployeeLoanPaymentDetails_1.LoanId = PRoll_Loan.LoanId) AND " +
						"(PRoll_Loan.LoanId = PRoll_ActualEmployeeLoanPaymentDetails_1.LoanId) " +
						"Where " + FilterExpression + " and PRoll_EmployeeNetEarnings.IsSalaryOnStop = 'true'";
				DataTable DtEmployeeLoanDetails = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeLoanDetails, "");
				Ds.Tables.Add(DtEmployeeLoanDetails);
				
				// Table 6: advance installments recovered in months on stop. This includes rows
				// written by InsertActualEmployeeAdvancePaymentDetails whose RecoverMontYear
				// equals such a month.
				Query = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.DOR, Employees.PANNo, Employees.PFNo, " +
						"PRoll_ActualEmployeeAdvancePaymentDetails.AmountRecovered, PRoll_Advance.AdvanceName " +
						"FROM ((Employees INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) INNER JOIN " +
						"PRoll_ActualEmployeeAdvancePaymentDetails ON (PRoll_EmployeeNetEarnings.PayrollMonth = PRoll_ActualEmployeeAdvancePaymentDetails.RecoverMontYear) AND " +
						"(Employees.EmployeeId = PRoll_ActualEmployeeAdvancePaymentDetails.EmployeeId)) INNER JOIN PRoll_Advance ON " +
						"PRoll_ActualEmployeeAdvancePaymentDetails.AdvanceId = PRoll_Advance.AdvanceId " +
						"Where " + FilterExpression + " and PRoll_EmployeeNetEarnings.IsSalaryOnStop = 'true'";
				DataTable DtEmployeeAdvanceDetails = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeAdvanceDetails, "");
				Ds.Tables.Add(DtEmployeeAdvanceDetails);
				
				// Table 7: leave encashments whose PaymentMode is 'Include in FFS'. The query does
				// not join net earnings, so no month or stopped-salary condition applies.
				Query = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.DOR, Employees.PANNo, Employees.PFNo, " +
						"PRoll_EmployeeLeaveEncashment.EncashmentAmount " +
						"FROM Employees INNER JOIN PRoll_EmployeeLeaveEncashment ON Employees.EmployeeId = PRoll_EmployeeLeaveEncashment.EmployeeId " +
						"where " + FilterExpression + " and PaymentMode='Include in FFS'";
				DataTable DtEmployeeLeaveEncashment = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeLeaveEncashment, "");
				Ds.Tables.Add(DtEmployeeLeaveEncashment);

				// Table 8: gratuity disbursements included in the settlement, filtered the same
				// way as table 7.
				Query = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.DOJ, Employees.DOR, Employees.PANNo, Employees.PFNo, " +
						"PRoll_EmployeeGratuityDisbrusment.GratuityAmount " +
						"FROM Employees INNER JOIN PRoll_EmployeeGratuityDisbrusment ON Employees.EmployeeId = PRoll_EmployeeGratuityDisbrusment.EmployeeId " +
						"where " + FilterExpression + " and PaymentMode='Include in FFS' ";
				DataTable DtEmployeeGratuityDisbrusment = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeGratuityDisbrusment, "");
				Ds.Tables.Add(DtEmployeeGratuityDisbrusment);
				
				// Table 9 by default keeps only payroll months up to the employee's DOR.
				Query = "SELECT PRoll_EmployeeActualPresentDays.EmployeeId, PRoll_EmployeeActualPresentDays.SalaryMonthYear, " +
						"PRoll_EmployeeActualPresentDays.SalaryPayDays, PRoll_EmployeeActualPresentDays.PresentDays, " +
						"PRoll_EmployeeActualPresentDays.SalaryCalendarDays, PRoll_EmployeeActualPresentDays.AbsentDays " +
						"FROM (PRoll_EmployeeActualPresentDays INNER JOIN PRoll_EmployeeNetEarnings ON " +
						"(PRoll_EmployeeActualPresentDays.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) AND " +
						"(PRoll_EmployeeActualPresentDays.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth)) INNER JOIN " +
						"Employees ON PRoll_EmployeeActualPresentDays.EmployeeId = Employees.EmployeeId " + 
						"  where " + FilterExpression + " and IsSalaryOnStop=1 and PRoll_EmployeeNetEarnings.PayrollMonth<=DOR";
						
					// The if has no braces, so it governs only the next assignment. When Status is
					// not 1, that query replaces the one above and drops the PayrollMonth<=DOR
					// limit, so months after leaving are included too.
					if(Status != 1)
						
						Query = "SELECT PRoll_EmployeeActualPresentDays.EmployeeId, PRoll_EmployeeActualPresentDays.SalaryMonthYear, " +
						"PRoll_EmployeeActualPresentDays.SalaryPayDays, PRoll_EmployeeActualPresentDays.PresentDays, " +
						"PRoll_EmployeeActualPresentDays.SalaryCalendarDays, PRoll_EmployeeActualPresentDays.AbsentDays " +
						"FROM (PRoll_EmployeeActualPresentDays INNER JOIN PRoll_EmployeeNetEarnings ON " +
						"(PRoll_EmployeeActualPresentDays.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) AND " +
						"(PRoll_EmployeeActualPresentDays.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth)) INNER JOIN " +
						"Employees ON PRoll_EmployeeActualPresentDays.EmployeeId = Employees.EmployeeId " + 
						"  where " + FilterExpression + " and IsSalaryOnStop=1" ;
				
				// Whichever query the Status check left in place is the one that fills table 9.
				DataTable DtEmployeeActualPresentDays = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeActualPresentDays, "");
				Ds.Tables.Add(DtEmployeeActualPresentDays);

				// Table 10: settlement rows joined with every Employees column. Unlike the other
				// queries, it has no stopped-salary condition, so the filter alone decides which
				// settlements appear.
				Query = " SELECT     PRoll_EmployeeFinalSettlementDetails.EmployeeFinalSettlementDetailsId, PRoll_EmployeeFinalSettlementDetails.SettlementDoneOn," +
						"PRoll_EmployeeFinalSettlementDetails.ResginationSubmittedOn, PRoll_EmployeeFinalSettlementDetails.DateOfLeaving, " +
						"                        PRoll_EmployeeFinalSettlementDetails.TotalNoticePeriodDays, PRoll_EmployeeFinalSettlementDetails.NoticePeriodDaysServed, " +
						"                        PRoll_EmployeeFinalSettlementDetails.ShortFallNotice, PRoll_EmployeeFinalSettlementDetails.PayrollMonth1, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PayrollMonth1DaysWorked, PRoll_EmployeeFinalSettlementDetails.PayrollMonth2, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PayrollMonth2DaysWorked, PRoll_EmployeeFinalSettlementDetails.PayrollMonth3, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PayrollMonth3DaysWorked, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId1, " +
						"                        PRoll_EmployeeFinalSettlementDetails.LeaveType1EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId2, " +
						"                        PRoll_EmployeeFinalSettlementDetails.LeaveType2EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId3, " +
						"                        PRoll_EmployeeFinalSettlementDetails.LeaveType3EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId4, " +
						"                        PRoll_EmployeeFinalSettlementDetails.LeaveType4EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId5, " +
						"                        PRoll_EmployeeFinalSettlementDetails.LeaveType5EncashLeaved, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeId6, " +
						"                        PRoll_EmployeeFinalSettlementDetails.LeaveType6EncashLeaved, PRoll_EmployeeFinalSettlementDetails.PendingLoan1Id, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingLoan1Amount, PRoll_EmployeeFinalSettlementDetails.PendingLoan2Id, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingLoan2Amount, PRoll_EmployeeFinalSettlementDetails.PendingLoan3Id, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingLoan3Amount, PRoll_EmployeeFinalSettlementDetails.PendingAdvance1Id, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingAdvance1Amount, PRoll_EmployeeFinalSettlementDetails.PendingAdvance2Id, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingAdvance2Amount, PRoll_EmployeeFinalSettlementDetails.PendingAdvance3Id, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingAdvance3Amount, PRoll_EmployeeFinalSettlementDetails.PayrollMonth1Amount, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PayrollMonth2Amount, PRoll_EmployeeFinalSettlementDetails.PayrollMonth3Amount, " +
						"                        PRoll_EmployeeFinalSettlementDetails.NoOfYears, PRoll_EmployeeFinalSettlementDetails.GratuityAmount, PRoll_EmployeeFinalSettlementDetails.PaymentMode, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingLoanName1, PRoll_EmployeeFinalSettlementDetails.PendingLoanName2, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingLoanName3, PRoll_EmployeeFinalSettlementDetails.PendingAdvanceName1, " +
						"                        PRoll_EmployeeFinalSettlementDetails.PendingAdvanceName2, PRoll_EmployeeFinalSettlementDetails.PendingAdvanceName3, " +
						"                        PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName1, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName2, " +
						"                        PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName3, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName4, " +
						"                        PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName5, PRoll_EmployeeFinalSettlementDetails.EncachLeaveTypeName6, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction1Id, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction1Name, " +
						"                        PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction1Amount, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction2Id,PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction2Name, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction2Amount, " +
						"                        PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction3Id, PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction3Name, " +
						"                        PRoll_EmployeeFinalSettlementDetails.AdditionalDeduction3Amount,ExpenseClaimAmount, Employees.*  FROM         PRoll_EmployeeFinalSettlementDetails INNER JOIN " +
						"                       Employees ON PRoll_EmployeeFinalSettlementDetails.EmployeeId = Employees.EmployeeId " +
						"where " + FilterExpression ;
				// Added last, so the settlement row is always at index 10.
				DataTable DtEmployeeFinalSettlement = new DataTable();
				SmartOfficePayroll_FillDataTable(Query, "", DtEmployeeFinalSettlement, "");
				Ds.Tables.Add(DtEmployeeFinalSettlement);

			}
			finally
			{
				// Ds is returned to the caller and is not disposed here.
				CloseConnection();
			}
			// The DataSet holds eleven tables when every fill succeeds; a throw from any query
			// leaves the method without returning it.
			return Ds;
		}
        /// <summary>
        /// Lists what is still owed at settlement as one table with columns Id, Name, DeductionType
        /// and Amount. DeductionType is the literal 'Loan', 'Advance' or 'AdditionalDeduction', so
        /// callers can tell the sources apart after the merge.
        /// </summary>
        public DataTable GetEmployeeFullandFinalPendingLoanAdvanceDataTable(int EmployeeId)
      {
		    try
		    {
		        // The connection opened here covers the hold-date read and all three fills, and is
		        // closed in the finally block.
		        OpenConnection();
		         string Query = @"select FinalSettlementSalaryHoldFrom from employees where EmployeeId=" + EmployeeId.ToString();
			DateTime SalaryHoldingDate =  SmartOfficePayroll_ExecuteScalarDateTime(Query, "");
			if(SalaryHoldingDate.Year ==1900)
              SalaryHoldingDate=Convert.ToDateTime(SalaryHoldingDate);
            
              // One row per loan, summing installments not yet recovered. Example: two unrecovered
              // installments of 500 for the same loan give a single Loan row with Amount 1000.
              string QueryLoan = "SELECT PRoll_Loan.LoanId as Id , PRoll_Loan.LoanName as Name ,  'Loan' as DeductionType,SUM(LoanAmountToRecover) as Amount FROM PRoll_EmployeeLoanPaymentDetails INNER JOIN PRoll_Loan ON PRoll_EmployeeLoanPaymentDetails.LoanId = PRoll_Loan.LoanId where IsRecovered='false' and EmployeeId=" + EmployeeId.ToString()  + " group by PRoll_Loan.LoanName,PRoll_Loan.LoanId ";
              // Advances are grouped the same way. These are the installments that
              // UpdateAdvanceDetailsForFullSettlement later flags as recovered when a settlement
              // is saved.
              string QueryAdvance ="SELECT PRoll_Advance.AdvanceId as Id, PRoll_Advance.AdvanceName as Name , 'Advance' as DeductionType , SUM(AmountToRecover) as Amount FROM PRoll_Advance INNER JOIN PRoll_EmployeeAdvancePaymentDetails ON PRoll_Advance.AdvanceId = PRoll_EmployeeAdvancePaymentDetails.AdvanceId  where   IsRecovered='false' and EmployeeId=" + EmployeeId.ToString()  +" group by PRoll_Advance.AdvanceName,PRoll_Advance.AdvanceId  ";
              // Not grouped: each employee additional deduction flagged for the settlement yields
              // its own row with its stored Amount.
              string QueryAdditionalDeduction = "SELECT PRoll_AdditionalDeductions.AdditionalDeductionId as Id, PRoll_AdditionalDeductions.AdditionalDeductionName as Name,  'AdditionalDeduction' as DeductionType , PRoll_EmployeeAdditionalDeductions.Amount as Amount FROM PRoll_AdditionalDeductions INNER JOIN PRoll_EmployeeAdditionalDeductions ON PRoll_AdditionalDeductions.AdditionalDeductionId = PRoll_EmployeeAdditionalDeductions.AdditionalDeductionId  where IsIncludeInFFS=1 and EmployeeId=" + EmployeeId.ToString();
             DataTable DtLoan = new DataTable();
             DataTable DtAdvance=new DataTable();
             DataTable DtAdditionalDeduction = new DataTable();
             // Each source fills its own table, so the three results stay separate until merged
             // below.
             SmartOfficePayroll_FillDataTable(QueryLoan, "", DtLoan, "");
             SmartOfficePayroll_FillDataTable(QueryAdvance, "", DtAdvance, "");
             SmartOfficePayroll_FillDataTable(QueryAdditionalDeduction, "", DtAdditionalDeduction, "");
             // Appends loan rows after advance rows, matching columns by the shared aliases.
             DtAdvance.Merge(DtLoan);
             // Appends the combined advance and loan rows after the additional deductions. The
             // final order is additional deductions, then advances, then loans.
             DtAdditionalDeduction.Merge(DtAdvance);
             // The merged table is returned, and the finally block still closes the connection
             // afterwards.
             return DtAdditionalDeduction;
		    }
		    finally
		    {
		        // Runs after the return value is computed or after any fill throws.
		        CloseConnection();
		    }
      }

		/// <summary>
		/// Turns a string id into SQL text. A value accepted by long.TryParse is written back in
		/// canonical digits; anything else, including null, becomes the literal NULL. Example: "42"
		/// gives 42, " 7 " gives 7 and "007" gives 7, while "abc" gives NULL. In SQL a comparison
		/// with NULL is never true, so "EmployeeId = NULL" matches no rows.
		/// </summary>
		private static string SqlNumber(string value)
		{
			long number;
			// The out variable holds the parsed value only when TryParse succeeds, which is the
			// only case where it is used.
			return long.TryParse(value, out number) ? number.ToString() : "NULL";
		}
	}
}
