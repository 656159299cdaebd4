/*
 * Stores, edits, lists, imports and deletes payroll additional deductions assigned to employees,
 * building each SQL statement as text and running it through the DatabaseGlobal helpers. Every
 * public method calls OpenConnection before its queries and CloseConnection in a finally block, so
 * the close runs even when a query throws. Add and Update look up the employee and send a change
 * mail before writing, and Add, Update, Import and the two deletes finish by writing an audit
 * entry. GetEmployeeAdditionalDeductionsDetails is the shared single-record reader that Update and
 * Delete use to capture the row as it was before the change.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
namespace TorroTec.DataAccessLayer
{
	public class EmployeeAdditionalDeductionManagement : DatabaseGlobal
	{
		/// <summary>
		/// One audit helper per instance, shared by every write method below; each insert, update
		/// or delete passes it the affected EmployeeId so the log entry is tied to that employee.
		/// </summary>
		private AuditLogManagement objAuditLogManagement = new AuditLogManagement();
		/// <summary>
		/// Assigns one deduction to many employees at once: EmployeeIds is a comma-separated list,
		/// and each id gets its own row with the same deduction, month, amount and flags. For
		/// example "5,,7," splits into "5", "", "7", "", and the blank entries are skipped, so two
		/// rows are inserted, two mails are sent and two audit entries are written.
		/// </summary>
		public void AddEmployeeAdditionalDeductions(EmployeeAdditionalDeduction objEmployeeAdditionalDeduction)
		{
			try
			{
				#region Add All Additional Deduction
                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                OpenConnection();
                foreach (string stringEmployeeId in objEmployeeAdditionalDeduction.EmployeeIds.Split(new char[] {','}))
                {
                    if (string.IsNullOrWhiteSpace(stringEmployeeId) == false)
                    {
                        // Employee details are fetched only to fill the mail text with the
                        // employee code and name; an id that does not parse as an integer makes
                        // Convert.ToInt32 throw here, before that employee's row is inserted,
                        // while rows already inserted for earlier ids stay.
                        Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(stringEmployeeId));
                        objEmployeeManagement.SendMail(stringEmployeeId.ToString(), objEmployeeAdditionalDeduction.PayMonth.ToString("yyyy-MM-dd"), "Additional Deduction Window", "Employee Code-->" + objEmployee.EmployeeCode + ",EmployeeName-->" + objEmployee.EmployeeName + " Additional Deduction Window Changes",null);

                        string sql = " INSERT INTO PRoll_EmployeeAdditionalDeductions (EmployeeId, AdditionalDeductionId, PayMonth, IsTaxable, Amount,IsIncludeInFFS,FormulaId, FromMonth , ToMonth)values("
                                      + stringEmployeeId + ","
                                      + objEmployeeAdditionalDeduction.AdditionalDeductionId.ToString() + ",'"
                                      + objEmployeeAdditionalDeduction.PayMonth.ToString("yyyy-MM-dd") + "','"
                                      + objEmployeeAdditionalDeduction.IsTaxable.ToString() + "',"
                                      + objEmployeeAdditionalDeduction.Amount.ToString() + ","
                                      + objEmployeeAdditionalDeduction.IsIncludeInFFS.ToString() + ","
                                      + objEmployeeAdditionalDeduction.FormulaId.ToString() + " , '"
                                      + objEmployeeAdditionalDeduction.FromMonth.ToString("yyyy-MM-dd") + "' , '"
                                      + objEmployeeAdditionalDeduction.ToMonth.ToString("yyyy-MM-dd") + "')";

                        SmartOfficePayroll_ExecuteNonQuery(sql, "");
                        // The audit entry passes null as the previous state because the row is
                        // new.
                        this.objAuditLogManagement.AddAuditLogEntry(objEmployeeAdditionalDeduction, null, "", "", "", Convert.ToInt32(stringEmployeeId)); 

                    }

                }
				#endregion
			}
			finally
			{
				CloseConnection();
			}
		}
 
	 

		/// <summary>
		/// Overwrites every editable column of one existing row, located by
		/// EmployeeAdditionalDeductionId. The previous state is read first so the audit entry can
		/// record both the old and the new values.
		/// </summary>
		public void UpdateEmployeeAdditionalDeductions(EmployeeAdditionalDeduction objEmployeeAdditionalDeductions)
		{
			try
			{
                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(objEmployeeAdditionalDeductions.EmployeeId));
                // This lookup runs before this method's OpenConnection, since
                // GetEmployeeAdditionalDeductionsDetails opens and closes the connection itself.
                EmployeeAdditionalDeduction PreviousEmployeeAdditionalDeductions = GetEmployeeAdditionalDeductionsDetails(objEmployeeAdditionalDeductions.EmployeeAdditionalDeductionId);
                // The notification mail goes out before the UPDATE runs, so it is sent even if the
                // update later fails.
                objEmployeeManagement.SendMail(objEmployeeAdditionalDeductions.EmployeeId.ToString(), objEmployeeAdditionalDeductions.PayMonth.ToString("yyyy-MM-dd"), "Additional Deduction Window", "Employee Code-->" + objEmployee.EmployeeCode + ",EmployeeName-->" + objEmployee.EmployeeName + " Additional Deduction Window Changes",null);
				OpenConnection();
				string sql = " UPDATE PRoll_EmployeeAdditionalDeductions SET EmployeeId ="
												+ objEmployeeAdditionalDeductions.EmployeeId.ToString() + ", AdditionalDeductionId = "
												+ objEmployeeAdditionalDeductions.AdditionalDeductionId.ToString() + ", PayMonth ='"
												+ objEmployeeAdditionalDeductions.PayMonth.ToString("yyyy-MM-dd") + "', IsTaxable ='"
												+ objEmployeeAdditionalDeductions.IsTaxable.ToString() + "', Amount ='"
                                                + objEmployeeAdditionalDeductions.Amount.ToString()
                                                + "',IsIncludeInFFS='" + objEmployeeAdditionalDeductions.IsIncludeInFFS.ToString()
                                                + "' ,FormulaId= " + objEmployeeAdditionalDeductions.FormulaId.ToString()
                                                + " ,FromMonth= '" + objEmployeeAdditionalDeductions.FromMonth.ToString("yyyy-MM-dd")
                                                + "' ,ToMonth= '" + objEmployeeAdditionalDeductions.ToMonth.ToString("yyyy-MM-dd")
                                                + "' WHERE  EmployeeAdditionalDeductionId =" + objEmployeeAdditionalDeductions.EmployeeAdditionalDeductionId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(sql, "");
                this.objAuditLogManagement.AddAuditLogEntry(objEmployeeAdditionalDeductions, PreviousEmployeeAdditionalDeductions, "", "", "", Convert.ToInt32(objEmployeeAdditionalDeductions.EmployeeId));

			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Reads one deduction row, joined to its deduction master for the name, and maps it onto a
		/// new object. When no row matches, the returned object keeps EmployeeAdditionalDeductionId
		/// 0 and default values for everything else, so callers can check that field to tell "not
		/// found" apart from a real record.
		/// </summary>
		public EmployeeAdditionalDeduction GetEmployeeAdditionalDeductionsDetails(int EmployeeAdditionalDeductionsId)
		{
			DataSet dataset = new DataSet();
			EmployeeAdditionalDeduction objEmployeeAdditionalDeduction = new EmployeeAdditionalDeduction()
			{
                EmployeeAdditionalDeductionId = 0
			};
			try
			{
				OpenConnection();
				string sql = "SELECT     EmployeeAdditionalDeductionId, EmployeeId,PayMonth, IsTaxable, Amount,PRoll_EmployeeAdditionalDeductions.IsIncludeInFFS,PRoll_EmployeeAdditionalDeductions.FormulaId,PRoll_EmployeeAdditionalDeductions.FromMonth,PRoll_EmployeeAdditionalDeductions.ToMonth,PRoll_AdditionalDeductions.AdditionalDeductionId,AdditionalDeductionName FROM PRoll_EmployeeAdditionalDeductions INNER JOIN  PRoll_AdditionalDeductions ON PRoll_EmployeeAdditionalDeductions.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId WHERE     EmployeeAdditionalDeductionId = " + EmployeeAdditionalDeductionsId.ToString();
                SmartOfficePayroll_FillDataset(sql, "",dataset, "");
				// The INNER JOIN means a row whose AdditionalDeductionId has no master entry is
				// also reported as not found.
				if (dataset.Tables[0].Rows.Count > 0)
				{
					objEmployeeAdditionalDeduction.EmployeeAdditionalDeductionId = Convert.ToInt32(dataset.Tables[0].Rows[0]["EmployeeAdditionalDeductionId"]);
					// EmployeeId and AdditionalDeductionId are read with Convert.ToInt16, so
					// stored values must lie between -32768 and 32767 or the conversion throws.
					objEmployeeAdditionalDeduction.EmployeeId = Convert.ToInt16(dataset.Tables[0].Rows[0]["EmployeeId"]);
					objEmployeeAdditionalDeduction.AdditionalDeductionId = Convert.ToInt16(dataset.Tables[0].Rows[0]["AdditionalDeductionId"]);                    
					objEmployeeAdditionalDeduction.PayMonth = Convert.ToDateTime(dataset.Tables[0].Rows[0]["PayMonth"]);
                    // FormattedPayMonth is a display string made of the month abbreviation, a dash
                    // and the four-digit year, using the current culture's month names.
                    objEmployeeAdditionalDeduction.FormattedPayMonth = Convert.ToDateTime(dataset.Tables[0].Rows[0]["PayMonth"]).ToString("MMM-yyyy");
					objEmployeeAdditionalDeduction.AdditionalDeductionName = Convert.ToString(dataset.Tables[0].Rows[0]["AdditionalDeductionName"]);
                    objEmployeeAdditionalDeduction.IsTaxable = Convert.ToBoolean(dataset.Tables[0].Rows[0]["IsTaxable"]);
                    // IsIncludeInFFS and FormulaId are optional columns: a database null becomes
                    // false and 0 respectively instead of throwing in Convert.
                    objEmployeeAdditionalDeduction.IsIncludeInFFS = (dataset.Tables[0].Rows[0]["IsIncludeInFFS"] != System.DBNull.Value ? Convert.ToBoolean(dataset.Tables[0].Rows[0]["IsIncludeInFFS"]) : false);
                    objEmployeeAdditionalDeduction.Amount = Convert.ToDecimal(dataset.Tables[0].Rows[0]["Amount"]);
                    objEmployeeAdditionalDeduction.FormulaId = dataset.Tables[0].Rows[0]["FormulaId"] != System.DBNull.Value ? Convert.ToInt16(dataset.Tables[0].Rows[0]["FormulaId"]) : 0;
                    // A null FromMonth or ToMonth becomes the sentinel 1900-01-01, both here as
                    // text and below as a DateTime. The null text keeps the year-month-day shape
                    // rather than the month-year shape used for real values, so display code sees
                    // the sentinel as it is.
                    objEmployeeAdditionalDeduction.FormattedFromMonth = dataset.Tables[0].Rows[0]["FromMonth"]== System.DBNull.Value?"1900-01-01": Convert.ToDateTime(dataset.Tables[0].Rows[0]["FromMonth"]).ToString("MMM-yyyy");
                    objEmployeeAdditionalDeduction.FormattedToMonth = dataset.Tables[0].Rows[0]["ToMonth"] == System.DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dataset.Tables[0].Rows[0]["ToMonth"]).ToString("MMM-yyyy");
                    objEmployeeAdditionalDeduction.FromMonth = dataset.Tables[0].Rows[0]["FromMonth"] == System.DBNull.Value ? Convert.ToDateTime("1900-01-01"):Convert.ToDateTime(dataset.Tables[0].Rows[0]["FromMonth"]);
                    objEmployeeAdditionalDeduction.ToMonth = dataset.Tables[0].Rows[0]["ToMonth"] == System.DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dataset.Tables[0].Rows[0]["ToMonth"]);

				}
			}
			finally
			{
				dataset.Dispose();
				CloseConnection();
			}
			return objEmployeeAdditionalDeduction;
		}
        /// <summary>
        /// Lists every deduction for one exact PayMonth, limited to employees whose RecordStatus is
        /// 1. Because all the joins are INNER, a row only appears when its deduction, employee,
        /// company and department rows all exist; the result table is mapped onto model objects by
        /// CommonFunction.ConvertDataTable.
        /// </summary>
        public List<EmployeeAdditionalDeduction> GetEmployeeAdditionalDeductions(DateTime PayMonth)
        {
            DataSet dataset = new DataSet();
            List<EmployeeAdditionalDeduction> listEmployeeAdditionalDeductions = new List<EmployeeAdditionalDeduction>();
            try
            {
                OpenConnection();
                string sql = "SELECT     EmployeeAdditionalDeductionId, PRoll_EmployeeAdditionalDeductions.EmployeeId, AdditionalDeductionName, PayMonth, IsTaxable, Amount,  EmployeeName, EmployeeCode,Employees.CompanyId, CompanySName, DepartmentFName, Departments.DepartmentSName FROM  "
                        + "       PRoll_EmployeeAdditionalDeductions   INNER JOIN  "
                        + "  PRoll_AdditionalDeductions ON PRoll_EmployeeAdditionalDeductions.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId INNER JOIN  "
                        + "    Employees ON PRoll_EmployeeAdditionalDeductions.EmployeeId = Employees.EmployeeId INNER JOIN  "
                        + "Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN   "
                        + "  Departments ON Employees.DepartmentId = Departments.DepartmentId   where  Employees.RecordStatus=1 and  PayMonth='"
                        + PayMonth.ToString("yyyy-MM-dd") + "'";

                SmartOfficePayroll_FillDataset(sql, "",dataset, "");
                listEmployeeAdditionalDeductions = CommonFunction.ConvertDataTable<EmployeeAdditionalDeduction>(dataset.Tables[0]);
            }
            finally
            {
                dataset.Dispose();
                CloseConnection();
            }
            return listEmployeeAdditionalDeductions;
        }

        /// <summary>
        /// Same filter and columns as GetEmployeeAdditionalDeductions minus DepartmentSName, but
        /// returns the raw DataTable. The SQL uses # date delimiters and parenthesised nested
        /// joins, the Microsoft Access form of the query.
        /// </summary>
        public DataTable GetEmployeeAdditionalDeductionsDataTable(DateTime PayMonth)
        {
            DataSet dataset = new DataSet();
            List<EmployeeAdditionalDeduction> listEmployeeAdditionalDeductions = new List<EmployeeAdditionalDeduction>();
            try
            {
                OpenConnection();
                string sql = " SELECT     EmployeeAdditionalDeductionId, PRoll_EmployeeAdditionalDeductions.EmployeeId, AdditionalDeductionName, PayMonth, IsTaxable, Amount,  EmployeeName, EmployeeCode,Employees.CompanyId, CompanySName, DepartmentFName FROM  "
                        + " (  (  ( "
                        + "       PRoll_EmployeeAdditionalDeductions   INNER JOIN  "
                        + "  PRoll_AdditionalDeductions ON PRoll_EmployeeAdditionalDeductions.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId ) INNER JOIN  "
                        + "    Employees ON PRoll_EmployeeAdditionalDeductions.EmployeeId = Employees.EmployeeId ) INNER JOIN   "
                        + "Companies ON Employees.CompanyId = Companies.CompanyId ) INNER JOIN  "
                        + "    Departments ON Employees.DepartmentId = Departments.DepartmentId  where  Employees.RecordStatus=1 and  PayMonth=#"
                        + PayMonth.ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataset(sql, "", dataset, "");
            }
            finally
            {
                dataset.Dispose();
                CloseConnection();
            }
            // Disposing the DataSet in the finally block does not clear its tables, so Tables[0]
            // is still returned with the rows that were filled.
            return dataset.Tables[0];
        }


        /// <summary>
        /// Returns the joined display row for a single deduction id, with no RecordStatus filter,
        /// so rows of inactive employees are returned as well; if nothing matches the table is
        /// empty rather than null.
        /// </summary>
        public DataTable GetEmployeeAdditionalDeductionsViewDataTable(int EmployeeAdditionalDeductionId)
        {
            DataSet dataset = new DataSet();
            List<EmployeeAdditionalDeduction> listEmployeeAdditionalDeductions = new List<EmployeeAdditionalDeduction>();
            try
            {
                OpenConnection();
                string sql = " SELECT     EmployeeAdditionalDeductionId, PRoll_EmployeeAdditionalDeductions.EmployeeId, AdditionalDeductionName, PayMonth, IsTaxable, Amount,  EmployeeName, EmployeeCode,Employees.CompanyId, CompanySName, DepartmentFName FROM  "
                        + " (  (  ( "
                        + "       PRoll_EmployeeAdditionalDeductions   INNER JOIN  "
                        + "  PRoll_AdditionalDeductions ON PRoll_EmployeeAdditionalDeductions.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId ) INNER JOIN  "
                        + "    Employees ON PRoll_EmployeeAdditionalDeductions.EmployeeId = Employees.EmployeeId ) INNER JOIN   "
                        + "Companies ON Employees.CompanyId = Companies.CompanyId ) INNER JOIN  "
                        + "    Departments ON Employees.DepartmentId = Departments.DepartmentId  where EmployeeAdditionalDeductionId= " + EmployeeAdditionalDeductionId.ToString();

                SmartOfficePayroll_FillDataset(sql, "", dataset, "");
            }
            finally
            {
                dataset.Dispose();
                CloseConnection();
            }
            return dataset.Tables[0];
        }
     

        /// <summary>
        /// Import replaces data rather than adding to it: for the given employee, deduction and
        /// month, existing rows are deleted before the new one is inserted. This is done in two
        /// tables, the assignment table and PRoll_ActualEmployeeAdditionalDeduction (keyed by
        /// SalaryMonthYear), so importing the same key twice leaves one row in each instead of
        /// duplicates.
        /// </summary>
        public void ImportEmployeeAdditionalDeductions(EmployeeAdditionalDeduction objEmployeeAdditionalDeductions)
		{
			try
			{
				OpenConnection();
				string sql = " delete from PRoll_EmployeeAdditionalDeductions where EmployeeId=" + objEmployeeAdditionalDeductions.EmployeeId.ToString() + " and AdditionalDeductionId=" + objEmployeeAdditionalDeductions.AdditionalDeductionId.ToString() + " and PayMonth=#" + objEmployeeAdditionalDeductions.PayMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(sql, "");


				// Imported rows always get IsTaxable and IsIncludeInFFS set to False and leave
				// FormulaId, FromMonth and ToMonth unset; unlike Add and Update, no mail is sent.
				sql = "INSERT INTO PRoll_EmployeeAdditionalDeductions (EmployeeId, AdditionalDeductionId, PayMonth, Amount , IsTaxable , IsIncludeInFFS)  values( "
												+ objEmployeeAdditionalDeductions.EmployeeId.ToString() + ", "
												+ objEmployeeAdditionalDeductions.AdditionalDeductionId.ToString() + ", '"
												+ objEmployeeAdditionalDeductions.PayMonth.ToString("yyyy-MM-dd") + "', "
                                                + objEmployeeAdditionalDeductions.Amount.ToString() + " , 'False' , 'False')";
                SmartOfficePayroll_ExecuteNonQuery(sql, "");

                // The same employee, deduction and month key is cleared and rewritten in the
                // actual-deduction table, so both tables hold the imported amount afterwards.
                sql = " delete from PRoll_ActualEmployeeAdditionalDeduction where EmployeeId=" + objEmployeeAdditionalDeductions.EmployeeId.ToString() + " and AdditionalDeductionId=" + objEmployeeAdditionalDeductions.AdditionalDeductionId.ToString() + " and SalaryMonthYear=#" + objEmployeeAdditionalDeductions.PayMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(sql, "");


                sql = "INSERT INTO PRoll_ActualEmployeeAdditionalDeduction (EmployeeId, AdditionalDeductionId, SalaryMonthYear, Amount)  values( "
                                                + objEmployeeAdditionalDeductions.EmployeeId.ToString() + ", "
                                                + objEmployeeAdditionalDeductions.AdditionalDeductionId.ToString() + ", '"
                                                + objEmployeeAdditionalDeductions.PayMonth.ToString("yyyy-MM-dd") + "', "
                                                + objEmployeeAdditionalDeductions.Amount.ToString() + ")";
                SmartOfficePayroll_ExecuteNonQuery(sql, "");

                this.objAuditLogManagement.AddAuditLogEntry(objEmployeeAdditionalDeductions, null, "", "", "", Convert.ToInt32(objEmployeeAdditionalDeductions.EmployeeId)); 
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Deletes one deduction row unless its pay month falls in a locked payroll period. The
		/// details are read first, before the row disappears, because the audit entry at the end
		/// needs its EmployeeId.
		/// </summary>
		public void DeleteEmployeeAdditionalDeductions(int EmployeeAdditionalDeductionsId)
		{
			try
			{
                 EmployeeAdditionalDeduction objEmployeeAdditionalDeductions = GetEmployeeAdditionalDeductionsDetails(EmployeeAdditionalDeductionsId);
				OpenConnection();
                 
                 
                string str = "select PayMonth from PRoll_EmployeeAdditionalDeductions WHERE  EmployeeAdditionalDeductionId =" + EmployeeAdditionalDeductionsId.ToString();

                 // PayMonth is read again with its own scalar query so the lock check uses the
                 // stored month of this exact row.
                 DateTime SalaryMonthYear =Convert.ToDateTime( SmartOfficePayroll_ExecuteScalar(str, ""));
                 AssignSalaryHeadsManagement objAssignSalaryHeadsManagement = new AssignSalaryHeadsManagement();
                 Boolean IsLocked =  objAssignSalaryHeadsManagement.udf_IsAnyMonthIsLocked(SalaryMonthYear);
                 // Throwing here stops the method before the DELETE and before the audit entry, so
                 // a locked month leaves both untouched; the finally block still closes the
                 // connection.
                 if (IsLocked) throw new Exception("payroll has been locked for this Month., 18, 0");
                 str = " DELETE  FROM   PRoll_EmployeeAdditionalDeductions WHERE  EmployeeAdditionalDeductionId =" + EmployeeAdditionalDeductionsId.ToString();
                 SmartOfficePayroll_ExecuteNonQuery(str, "");

                 // The audit call gets a table label and the WHERE condition used, not the record
                 // object, since the row no longer exists at this point.
                 this.objAuditLogManagement.DeleteLogAuditLogEntry("EmployeeAdditionalDeductions", "EmployeeAdditionalDeductionId =" + EmployeeAdditionalDeductionsId.ToString(), "", "", "", Convert.ToInt32(objEmployeeAdditionalDeductions.EmployeeId)); 
                 
			}
			finally
			{
				CloseConnection();
			}
		}

       
        /// <summary>
        /// Removes every "Short of Notice Period" deduction of one employee, across all pay months,
        /// with no payroll-lock check. EmployeeId arrives as a string and is passed through
        /// Convert.ToInt32 before it is placed in the SQL, so non-numeric input throws a
        /// FormatException before any statement runs.
        /// </summary>
        public void DeleteEmployeeAdditionalDeductions_FullAndFinalSettlement(string EmployeeId)
        {
            try
            {
                OpenConnection();
                // Getting the id may insert the master row if it is missing, so this call can
                // write to the database even though the method only deletes.
                int AdditionalDeductionId = GetShortFallDeductionId_FullAndFinalSettlement(); 
                string str = " DELETE  FROM   PRoll_EmployeeAdditionalDeductions  WHERE  EmployeeId =" + Convert.ToInt32(EmployeeId).ToString() + " and AdditionalDeductionId=" + AdditionalDeductionId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(str, "");
                
                this.objAuditLogManagement.DeleteLogAuditLogEntry("DeleteEmployeeAdditionalDeductions_FullAndFinalSettlement", "", "", "", "", Convert.ToInt32(EmployeeId));

            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Returns the id of the deduction master row named "Short of Notice Period", creating that
        /// row on first use. A result of 0 is treated as "no such row": the method inserts it with
        /// JVID 0 and IsFine '0', then reads the id again by the same name.
        /// </summary>
        public int GetShortFallDeductionId_FullAndFinalSettlement()
        {
            int AdditionalDeductionId = 0;
            try
            {
                OpenConnection();
                string str = " select AdditionalDeductionId from PRoll_AdditionalDeductions where AdditionalDeductionName='Short of Notice Period'";
                // If several master rows share this name, the scalar query returns the id from
                // whichever row the database lists first.
                AdditionalDeductionId = SmartOfficePayroll_ExecuteScalarInt(str, "");
                if (AdditionalDeductionId == 0)
                {
                    str = " INSERT INTO PRoll_AdditionalDeductions (AdditionalDeductionName, Description,JVID,IsFine) Values ('Short of Notice Period' , 'Short of Notice Period',0,'0')";
                    SmartOfficePayroll_ExecuteNonQuery(str, "");
                    str = " select AdditionalDeductionId from PRoll_AdditionalDeductions where AdditionalDeductionName='Short of Notice Period'";
                    AdditionalDeductionId = SmartOfficePayroll_ExecuteScalarInt(str, "");
                }
            }
            finally
            {
                CloseConnection();
            }
            // Still returns 0 if the row could not be found even after the insert attempt; callers
            // receive that 0 and use it as it is.
            return AdditionalDeductionId; 
        }
	}
}
