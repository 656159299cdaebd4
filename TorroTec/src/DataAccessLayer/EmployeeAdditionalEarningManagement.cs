/*
 * Stores, imports, edits, lists and deletes per-employee additional earnings for a pay month,
 * building SQL text for the PRoll_EmployeeAdditionalEarnings table and running it through the
 * connection helpers inherited from DatabaseGlobal. Each public method opens the connection itself
 * and closes it in a finally block, so callers need no setup. Changes are paired with side
 * effects: add and import send a mail per employee through EmployeeManagement, while add, update
 * and delete write audit entries through AuditLogManagement. Update reads the stored row through
 * GetEmployeeAdditionalEarningsDetails before writing, and delete refuses to act when the row's
 * pay month is locked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Relies on the base class for OpenConnection, CloseConnection and the SmartOfficePayroll_*
    /// query helpers used by every method here.
    /// </summary>
    public class EmployeeAdditionalEarningManagement:DatabaseGlobal
    {
         /// <summary>
         /// Shared audit helper used by AddEmployeeAdditionalEarnings;
         /// UpdateEmployeeAdditionalEarnings and DeleteEmployeeAdditionalEarnings each create their
         /// own local instance instead.
         /// </summary>
         private AuditLogManagement objAuditLogManagement = new AuditLogManagement();
         /// <summary>
         /// Applies one earning definition (earning id, pay month, amount, formula and month range)
         /// to every employee listed in EmployeeIds, writing one row and one audit entry per
         /// employee.
         /// </summary>
         public void AddEmployeeAdditionalEarnings(EmployeeAdditionalEarning objEmployeeAdditionalEarning)
         {
             try
             {
                 EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                 
                 OpenConnection();
                 // EmployeeIds is a comma-separated list; for "12,,15," the split yields "12", "",
                 // "15" and "", and only "12" and "15" get past the blank check below.
                 foreach (string empId in objEmployeeAdditionalEarning.EmployeeIds.Split(','))
                 {
                     if (!string.IsNullOrWhiteSpace(empId))
                     {
                         // Convert.ToInt32 accepts surrounding spaces, so an entry such as " 15"
                         // still resolves to employee 15.
                         Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(empId));
                         // The notification goes out before the insert for the same employee runs,
                         // so if the insert throws, that employee has already been mailed and the
                         // remaining ids are not processed.
                         objEmployeeManagement.SendMail(empId, objEmployeeAdditionalEarning.PayMonth.ToString("yyyy-MM-dd"), "Additional Earning Window", "Employee Code-->" + objEmployee.EmployeeCode + ",EmployeeName-->" + objEmployee.EmployeeName + " Additional Earning Window Changes",null);



                         // Unlike the import path, this insert also stores FormulaId, FromMonth
                         // and ToMonth, and the amount is written inside quotes.
                         String sql = " INSERT INTO PRoll_EmployeeAdditionalEarnings " +
                                           "(EmployeeId, AdditionalEarningId, PayMonth, Amount ,FormulaId , FromMonth , ToMonth)" +
                                           "values(" + Convert.ToInt32(empId).ToString() + "," +
                                           objEmployeeAdditionalEarning.AdditionalEarningId.ToString() + ",'" +
                                           objEmployeeAdditionalEarning.PayMonth.ToString("yyyy-MM-dd") + "','" + objEmployeeAdditionalEarning.Amount.ToString() + "' , " 
                                           + objEmployeeAdditionalEarning.FormulaId.ToString() + " , '" 
                                           + objEmployeeAdditionalEarning.FromMonth.ToString("yyyy-MM-dd") + "' , '" 
                                           + objEmployeeAdditionalEarning.ToMonth.ToString("yyyy-MM-dd") + "')";
                         SmartOfficePayroll_ExecuteNonQuery(sql, "");


                         // No previous object is passed, so the audit entry records a creation
                         // rather than a before/after change.
                         objAuditLogManagement.AddAuditLogEntry(objEmployeeAdditionalEarning, null, "", "", "", Convert.ToInt32(empId));
                     }
                 }
             }
             finally
             {
                 CloseConnection();
             }
         }

         /// <summary>
         /// Replaces the earning for one employee, earning and month in two tables, deleting any
         /// matching row first so that importing the same line twice leaves one row in each table
         /// rather than two.
         /// </summary>
         public void ImportEmployeeAdditionalEarnings(EmployeeAdditionalEarning objEmployeeAdditionalEarnings)
         {
             try
             {
                 OpenConnection();
                 // The delete matches PayMonth with a #...# date literal, while the insert below
                 // writes the same date as a quoted string.
                 String sql = " delete from PRoll_EmployeeAdditionalEarnings where EmployeeId=" + objEmployeeAdditionalEarnings.EmployeeId.ToString()
                     + " and AdditionalEarningId=" + objEmployeeAdditionalEarnings.AdditionalEarningId.ToString()
                     + " and PayMonth=#" + objEmployeeAdditionalEarnings.PayMonth.ToString("yyyy-MM-dd") + "#";

                 SmartOfficePayroll_ExecuteNonQuery(sql, "");
                 // Only the four basic columns are written here; FormulaId, FromMonth and ToMonth
                 // are left to the table's defaults.
                 sql = "INSERT INTO PRoll_EmployeeAdditionalEarnings " +
                                  "(EmployeeId, AdditionalEarningId, PayMonth, Amount) " +
                                " values( " + objEmployeeAdditionalEarnings.EmployeeId.ToString() + ", " +
                                objEmployeeAdditionalEarnings.AdditionalEarningId.ToString() + ", '" +
                                objEmployeeAdditionalEarnings.PayMonth.ToString("yyyy-MM-dd") + "', " +
                                objEmployeeAdditionalEarnings.Amount.ToString() + ")";
                 SmartOfficePayroll_ExecuteNonQuery(sql, "");

                 //Insert into ActualEmployeeAdditionalEarning           
                 sql = " delete from PRoll_ActualEmployeeAdditionalEarning where EmployeeId=" + objEmployeeAdditionalEarnings.EmployeeId.ToString()
                     + " and AdditionalEarningId=" + objEmployeeAdditionalEarnings.AdditionalEarningId.ToString()
                     + " and SalaryMonthYear=#" + objEmployeeAdditionalEarnings.PayMonth.ToString("yyyy-MM-dd") + "#";
                 SmartOfficePayroll_ExecuteNonQuery(sql, "");
                 // PRoll_ActualEmployeeAdditionalEarning keys the month as SalaryMonthYear but
                 // receives the same PayMonth and Amount as the main table.
                 sql = "INSERT INTO PRoll_ActualEmployeeAdditionalEarning " +
                                  "(EmployeeId, AdditionalEarningId, SalaryMonthYear, Amount) " +
                                " values( " + objEmployeeAdditionalEarnings.EmployeeId.ToString() + ", " +
                                objEmployeeAdditionalEarnings.AdditionalEarningId.ToString() + ", '" +
                                objEmployeeAdditionalEarnings.PayMonth.ToString("yyyy-MM-dd") + "', " +
                                objEmployeeAdditionalEarnings.Amount.ToString() + ")";
                 SmartOfficePayroll_ExecuteNonQuery(sql, "");

                 // The mail is sent only after all four statements have run, so a failed write
                 // means no notification for this import.
                 EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                 Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(objEmployeeAdditionalEarnings.EmployeeId));
                 objEmployeeManagement.SendMail(objEmployeeAdditionalEarnings.EmployeeId.ToString(), objEmployeeAdditionalEarnings.PayMonth.ToString("yyyy-MM-dd"), "Additional Earning Window", "Employee Code-->" + objEmployee.EmployeeCode + ",EmployeeName-->" + objEmployee.EmployeeName + " Additional Earning Window Changes",null);
             }
             finally
             {
                 CloseConnection();
             }
         }

         /// <summary>
         /// Overwrites every column of the row identified by EmployeeAdditionalEarningId and logs
         /// the old and new values together.
         /// </summary>
         public void UpdateEmployeeAdditionalEarnings(EmployeeAdditionalEarning objEmployeeAdditionalEarnings)
         {
             try
             {
                 OpenConnection();

                 // The stored row must be read before the UPDATE runs; reading it afterwards would
                 // give the audit log the new values as both "old" and "new".
                 EmployeeAdditionalEarning objOldAdditionalEarnings = GetEmployeeAdditionalEarningsDetails(objEmployeeAdditionalEarnings.EmployeeAdditionalEarningId);

                 String sql = " UPDATE PRoll_EmployeeAdditionalEarnings SET    EmployeeId =" + objEmployeeAdditionalEarnings.EmployeeId.ToString() + ", AdditionalEarningId =" + objEmployeeAdditionalEarnings.AdditionalEarningId.ToString() + ", PayMonth ='" + objEmployeeAdditionalEarnings.PayMonth.ToString("yyyy-MM-dd") + "', Amount =" + objEmployeeAdditionalEarnings.Amount.ToString()
                     +" ,FormulaId= "+objEmployeeAdditionalEarnings.FormulaId.ToString()
                     + " ,FromMonth= '" + objEmployeeAdditionalEarnings.FromMonth.ToString("yyyy-MM-dd") + "'"
                     + " ,ToMonth= '" + objEmployeeAdditionalEarnings.ToMonth.ToString("yyyy-MM-dd") + "'"
                     +" WHERE  EmployeeAdditionalEarningId =" + objEmployeeAdditionalEarnings.EmployeeAdditionalEarningId.ToString();
                 SmartOfficePayroll_ExecuteNonQuery(sql, "");

                 AuditLogManagement objAuditLogManagement = new AuditLogManagement();
                 // The executed SQL text is passed to the audit entry along with the employee name
                 // and code taken from the incoming object.
                 objAuditLogManagement.AddAuditLogEntry(objEmployeeAdditionalEarnings, objOldAdditionalEarnings, objEmployeeAdditionalEarnings.EmployeeName, objEmployeeAdditionalEarnings.EmployeeCode, sql, objEmployeeAdditionalEarnings.EmployeeId);
             }
             finally
             {
                 CloseConnection();
             }
         }

         /// <summary>
         /// Loads one row by id; when no row matches, the returned object keeps
         /// EmployeeAdditionalEarningId = 0 and default values elsewhere, which is how callers can
         /// tell it was not found.
         /// </summary>
         public EmployeeAdditionalEarning GetEmployeeAdditionalEarningsDetails(int EmployeeAdditionalEarningsId)
        {
            
            DataSet dssalaryhead = new DataSet();
            EmployeeAdditionalEarning objlistEmployeeAdditionalEarnings = new EmployeeAdditionalEarning();
            objlistEmployeeAdditionalEarnings.EmployeeAdditionalEarningId = 0;
            try
            {


                OpenConnection();




                String sql = " SELECT * FROM   PRoll_EmployeeAdditionalEarnings " +
                                                " WHERE  EmployeeAdditionalEarningId =" + EmployeeAdditionalEarningsId.ToString();
                SmartOfficePayroll_FillDataset(sql, "", dssalaryhead, "");
                if (dssalaryhead.Tables[0].Rows.Count > 0)
                {

                    // The id is read as Int32, like EmployeeId.
                    objlistEmployeeAdditionalEarnings.EmployeeAdditionalEarningId = Convert.ToInt32(dssalaryhead.Tables[0].Rows[0]["EmployeeAdditionalEarningId"]);
                    objlistEmployeeAdditionalEarnings.EmployeeId = Convert.ToInt32(dssalaryhead.Tables[0].Rows[0]["EmployeeId"]);
                    // AdditionalEarningId and FormulaId are narrowed with Convert.ToInt16, so
                    // stored values outside the Int16 range throw an OverflowException here.
                    objlistEmployeeAdditionalEarnings.AdditionalEarningId = Convert.ToInt16(dssalaryhead.Tables[0].Rows[0]["AdditionalEarningId"]);
                    objlistEmployeeAdditionalEarnings.PayMonth = Convert.ToDateTime(dssalaryhead.Tables[0].Rows[0]["PayMonth"]);
                    // A NULL FormulaId becomes 0, which sends the record down the single-month
                    // branch below.
                    objlistEmployeeAdditionalEarnings.FormulaId =( dssalaryhead.Tables[0].Rows[0]["FormulaId"]!= DBNull.Value ) ? Convert.ToInt16(dssalaryhead.Tables[0].Rows[0]["FormulaId"]):0 ;
                    objlistEmployeeAdditionalEarnings.Amount = Convert.ToDecimal(dssalaryhead.Tables[0].Rows[0]["Amount"]);
                    objlistEmployeeAdditionalEarnings.FormattedPayMonth = Convert.ToDateTime(dssalaryhead.Tables[0].Rows[0]["PayMonth"]).ToString("MMM-yyyy");
                    
                    // A formula-based earning has its own FromMonth..ToMonth range; a plain one
                    // covers only its pay month, so both ends of the range are set to PayMonth.
                    if (objlistEmployeeAdditionalEarnings.FormulaId > 0)
                    {
                        // The "MMM-yyyy" format yields the abbreviated month name and a four-digit
                        // year for display.
                        objlistEmployeeAdditionalEarnings.FormattedFromMonth = 
                            Convert.ToDateTime(dssalaryhead.Tables[0].Rows[0]["FromMonth"]).ToString("MMM-yyyy");
                        objlistEmployeeAdditionalEarnings.FormattedToMonth =
                            Convert.ToDateTime(dssalaryhead.Tables[0].Rows[0]["ToMonth"]).ToString("MMM-yyyy");
                        objlistEmployeeAdditionalEarnings.FromMonth =Convert.ToDateTime(dssalaryhead.Tables[0].Rows[0]["FromMonth"]);
                        objlistEmployeeAdditionalEarnings.ToMonth = Convert.ToDateTime(dssalaryhead.Tables[0].Rows[0]["ToMonth"]);
                    }
                    else
                    {
                        objlistEmployeeAdditionalEarnings.FormattedFromMonth = objlistEmployeeAdditionalEarnings.FormattedPayMonth;
                        objlistEmployeeAdditionalEarnings.FormattedToMonth = objlistEmployeeAdditionalEarnings.FormattedPayMonth;
                        objlistEmployeeAdditionalEarnings.FromMonth = Convert.ToDateTime(dssalaryhead.Tables[0].Rows[0]["PayMonth"]);
                        objlistEmployeeAdditionalEarnings.ToMonth = Convert.ToDateTime(dssalaryhead.Tables[0].Rows[0]["PayMonth"]);
                    }


                }
            }

            finally
            {
                dssalaryhead.Dispose();
                CloseConnection();



            }

            return objlistEmployeeAdditionalEarnings;
        }

         /// <summary>
         /// Returns the earnings for one pay month as typed objects, keeping only employees with
         /// RecordStatus=1.
         /// </summary>
         public List<EmployeeAdditionalEarning> GetEmployeeAdditionalEarnings(DateTime PayMonth)
         {

             DataSet dssalaryhead = new DataSet();
             List<EmployeeAdditionalEarning> objlistEmployeeAdditionalEarnings = new List<EmployeeAdditionalEarning>();
             try
             {
                 OpenConnection();

                 // All joins are INNER, so an earning whose employee, company, department or
                 // earning type has no matching row is left out of the result.
                 String sql = "SELECT     PRoll_EmployeeAdditionalEarnings.EmployeeAdditionalEarningId, PRoll_EmployeeAdditionalEarnings.EmployeeId, " +
                    "PRoll_EmployeeAdditionalEarnings.PayMonth, PRoll_AdditionalEarning.IsTaxable, PRoll_EmployeeAdditionalEarnings.Amount, " +
                          "Employees.EmployeeName,Employees.CompanyId, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentFName, Departments.DepartmentSName" +
                           ",PRoll_AdditionalEarning.AdditionalEarningName " +
                          "FROM         PRoll_EmployeeAdditionalEarnings INNER JOIN " +
                          " Employees ON PRoll_EmployeeAdditionalEarnings.EmployeeId = Employees.EmployeeId INNER JOIN " +
                          " Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN " +
                          "  Departments ON Employees.DepartmentId = Departments.DepartmentId " +
                          "INNER JOIN  PRoll_AdditionalEarning ON PRoll_EmployeeAdditionalEarnings.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId " +
                          "  where  Employees.RecordStatus=1" +
                          " and  PayMonth='" + PayMonth.ToString("yyyy-MM-dd") + "'" ;

                 SmartOfficePayroll_FillDataset(sql, "", dssalaryhead, "");

                 // CommonFunction.ConvertDataTable maps the result columns onto
                 // EmployeeAdditionalEarning properties, so the aliases in the SELECT must match
                 // property names.
                 objlistEmployeeAdditionalEarnings = CommonFunction.ConvertDataTable<EmployeeAdditionalEarning>(dssalaryhead.Tables[0]);

             }

             finally
             {
                 dssalaryhead.Dispose();
                 CloseConnection();

             }
             return objlistEmployeeAdditionalEarnings;

         }


         /// <summary>
         /// Same query as GetEmployeeAdditionalEarnings but returned as a raw DataTable; it omits
         /// DepartmentSName and writes the joins in nested parentheses with a #...# date literal.
         /// </summary>
         public DataTable GetEmployeeAdditionalEarningsDataTable(DateTime PayMonth)
         {

             DataSet dssalaryhead = new DataSet();
             List<EmployeeAdditionalEarning> objlistEmployeeAdditionalEarnings = new List<EmployeeAdditionalEarning>();
             try
             {
                 OpenConnection();

                 String sql = "SELECT     PRoll_EmployeeAdditionalEarnings.EmployeeAdditionalEarningId, PRoll_EmployeeAdditionalEarnings.EmployeeId, " +
                    "PRoll_EmployeeAdditionalEarnings.PayMonth, PRoll_AdditionalEarning.IsTaxable, PRoll_EmployeeAdditionalEarnings.Amount, " +
                          "Employees.EmployeeName,Employees.CompanyId, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentFName" +
                          ",PRoll_AdditionalEarning.AdditionalEarningName "
                          
                           +"FROM   (((      PRoll_EmployeeAdditionalEarnings INNER JOIN " +
                          " Employees ON PRoll_EmployeeAdditionalEarnings.EmployeeId = Employees.EmployeeId) INNER JOIN " +
                          " Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN " +
                          "  Departments ON Employees.DepartmentId = Departments.DepartmentId) " +
                         
                          "INNER JOIN  PRoll_AdditionalEarning ON PRoll_EmployeeAdditionalEarnings.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId " +

                          "where  Employees.RecordStatus=1" +
                          " and  PayMonth=#" + PayMonth.ToString("yyyy-MM-dd") + "#";

                 SmartOfficePayroll_FillDataset(sql, "", dssalaryhead, "");
                 
             }

             finally
             {
                 dssalaryhead.Dispose();
                 CloseConnection();

             }
             return dssalaryhead.Tables[0];

         }
         /// <summary>
         /// Deletes one earning row unless payroll for its month is locked, in which case it throws
         /// before anything is removed.
         /// </summary>
         public void DeleteEmployeeAdditionalEarnings(int EmployeeAdditionalEarningsId)
         {
             try
             {
                 OpenConnection();

                 String sql = "select PayMonth from PRoll_EmployeeAdditionalEarnings WHERE  EmployeeAdditionalEarningId =" + EmployeeAdditionalEarningsId.ToString();
                 // The row's PayMonth is read first because the lock check below is keyed by
                 // month, not by row id.
                 DateTime oPayMonth = Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(sql, ""));

                 AssignSalaryHeadsManagement objAssignSalaryHeadsManagement = new AssignSalaryHeadsManagement();
                 // A true result stops the delete by throwing; the exception propagates after the
                 // finally block closes the connection.
                 bool bIsLocked = objAssignSalaryHeadsManagement.udf_IsAnyMonthIsLocked(oPayMonth);
                 if (bIsLocked == true)
                 {
                     throw new Exception("payroll has been locked for this Month., 18, 0");
                 }
                sql = "Delete from PRoll_EmployeeAdditionalEarnings WHERE  EmployeeAdditionalEarningId =" + EmployeeAdditionalEarningsId.ToString();
                 SmartOfficePayroll_ExecuteNonQuery(sql, "");

                 AuditLogManagement objAuditLogManagement = new AuditLogManagement();
                 // The audit entry identifies the deleted row only by a
                 // "EmployeeAdditionalEarningId-<id>" label and passes 0 as the employee id.
                 objAuditLogManagement.DeleteLogAuditLogEntry("EmployeeAdditionalEarning", "EmployeeAdditionalEarningId-" + EmployeeAdditionalEarningsId.ToString(), "", "", "", 0);
             }
             finally
             {
                 CloseConnection();
             }
         }
    }
}
