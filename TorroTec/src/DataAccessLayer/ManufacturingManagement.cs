/*
 * Manages five tables: DepartmentWiseBasicRate, ShiftAllowanceRates, DASlabsRates,
 * EmployeeNoWorkDates and ReplacementDepartment. The three AddorEdit methods take column values in
 * a Hashtable and choose update or insert from the id key. They remove that key and build the SQL
 * with the inherited generateUpdateCommand or generateInsertCommand; an update's target rows are
 * chosen only by the caller's FilterExpression. The detail getters read one row into a model
 * object and swallow exceptions. Integer values placed in SQL go through SqlInt, and text values
 * through EscapeSqlValue.
 */
namespace TorroTec.DataAccessLayer
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using TorroTec.Models;

    public class ManufacturingManagement : DatabaseGlobal
    {
        /// <summary>
        /// Converts the value to an integer and back to text, so only digits, or a leading minus
        /// sign, reach the SQL. For example, "17" gives "17", the double 17.6 rounds to "18", null
        /// gives "0", and "12abc" throws FormatException before any query runs.
        /// </summary>
        private static string SqlInt(object value)
        {
            return Convert.ToInt32(value).ToString();
        }

        #region Department Wise Basic Rate
        /// <summary>
        /// A department may have only one basic-rate row. The count leaves out the row being
        /// edited, so editing row 5 for department 3 succeeds unless another row for department 3
        /// exists. A new row arrives with id 0, or with no id key, which SqlInt turns into 0, so
        /// any existing row for the department blocks it.
        /// </summary>
        public string AddorEditDepartmentWiseBasicRate(Hashtable objHashtable, string FilterExpression)
        {
            object objCount = SmartOfficePayroll_ExecuteScalarInt("SELECT COUNT(*) FROM DepartmentWiseBasicRate where DepartmentId = '" +
                EscapeSqlValue(objHashtable["DepartmentId"]) + "' and DepartmentWiseBasicRateId<>" + SqlInt(objHashtable["DepartmentWiseBasicRateId"]), "");
            // A duplicate throws, whereas AssignEmployeeNoWorkDates returns a message for its
            // duplicate case.
            if (Convert.ToInt16(objCount) > 0)
                throw new Exception("Data Already Mapped for Selected Department.");
            string strCommand = "";
            // An id above zero means an update. A missing key converts to 0 and so leads to an
            // insert.
            if (Convert.ToInt32(objHashtable["DepartmentWiseBasicRateId"]) > 0)
            {
                // The key is removed from the caller's Hashtable so the id is not written as a
                // column. FilterExpression alone decides which rows are updated.
                objHashtable.Remove("DepartmentWiseBasicRateId");
                strCommand = generateUpdateCommand("DepartmentWiseBasicRate", objHashtable, FilterExpression);
                SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
                return "Basic Rate Updated Successfully.";
            }
            else
            {
                // The id is left out of the insert's column list in the same way; the caller's
                // Hashtable is changed here too.
                objHashtable.Remove("DepartmentWiseBasicRateId");
                strCommand = generateInsertCommand("DepartmentWiseBasicRate", objHashtable);
                SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
                return "Basic Rate Added Successfully.";
            }
        }

        /// <summary>
        /// Reads the row with the given id into a new model. If no row exists, Rows[0] throws and
        /// the catch returns the object with default values (id 0). A conversion failure leaves the
        /// fields assigned before it filled and the later fields at their defaults.
        /// </summary>
        public DepartmentWiseBasicRate GetDepartmentWiseBasicRateDetails(int DepartmentWiseBasicRateId)
        {
            DepartmentWiseBasicRate objDepartmentWiseBasicRate = new DepartmentWiseBasicRate();
            try
            {
                string strCommand = "select * from DepartmentWiseBasicRate where DepartmentWiseBasicRateId=" + DepartmentWiseBasicRateId.ToString();
                DataTable objDataTable = SmartOfficePayroll_ReturnDataTable(strCommand, "");
                objDepartmentWiseBasicRate.DepartmentWiseBasicRateId = Convert.ToInt32(objDataTable.Rows[0]["DepartmentWiseBasicRateId"]);
                objDepartmentWiseBasicRate.DepartmentId = Convert.ToInt32(objDataTable.Rows[0]["DepartmentId"].ToString());
                // A null rate in the database becomes 0 in the model.
                objDepartmentWiseBasicRate.OldEmployeeBasisRate = objDataTable.Rows[0]["OldEmployeeBasisRate"] == DBNull.Value ? 0 : Convert.ToDouble(objDataTable.Rows[0]["OldEmployeeBasisRate"].ToString());
                objDepartmentWiseBasicRate.NewEmployeeBasicRate = objDataTable.Rows[0]["NewEmployeeBasicRate"] == DBNull.Value ? 0 : Convert.ToDouble(objDataTable.Rows[0]["NewEmployeeBasicRate"].ToString());
                objDataTable.Dispose();
            }
            catch (Exception exp)
            {
            }
            return objDepartmentWiseBasicRate;
        }

        /// <summary>
        /// A non-numeric id makes SqlInt throw before the delete runs.
        /// </summary>
        public string DeleteDepartmentWiseBasicRate(string DepartmentWiseBasicRateId)
        {
            string strCommand = "Delete  from DepartmentWiseBasicRate where DepartmentWiseBasicRateId=" + SqlInt(DepartmentWiseBasicRateId);
            SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
            return "Basic Rate Deleted Successfully.";
        }

        /// <summary>
        /// The inner join hides rate rows whose DepartmentId matches no department.
        /// </summary>
        public DataTable LoadDataGridDepartmentWiseBasicRate()
        {
            DataTable objDataTable = new DataTable();
            string strCommand = "SELECT  Departments.DepartmentSName, DepartmentWiseBasicRate.* FROM  DepartmentWiseBasicRate INNER JOIN" +
                                " Departments ON DepartmentWiseBasicRate.DepartmentId = Departments.DepartmentId";
            SmartOfficePayroll_FillDataTable(strCommand, "", objDataTable, "");
            return objDataTable;
        }
        #endregion

        #region Shifts Allownce Rates
        /// <summary>
        /// Uses the same update-or-insert split as the department rates but has no duplicate check,
        /// so several rows for the same shift and department can be added.
        /// </summary>
        public string AddorEditShiftAllowanceRates(Hashtable objHashtable, string FilterExpression)
        {
            string strCommand = "";
            if (Convert.ToInt32(objHashtable["ShiftAllowanceRateId"]) > 0)
            {
                objHashtable.Remove("ShiftAllowanceRateId");
                strCommand = generateUpdateCommand("ShiftAllowanceRates", objHashtable, FilterExpression);
                SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
                return "Shift Allowance Rate Updated Successfully.";
            }
            else
            {
                objHashtable.Remove("ShiftAllowanceRateId");
                strCommand = generateInsertCommand("ShiftAllowanceRates", objHashtable);
                SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
                return "Shift Allowance Rate Added Successfully.";
            }
        }

        /// <summary>
        /// Missing row or failed conversion: defaults are returned and the exception is discarded.
        /// </summary>
        public ShiftAllowanceRates GetShiftAllowanceRatesDetails(int ShiftAllowanceRateId)
        {
            ShiftAllowanceRates objShiftAllowanceRates = new ShiftAllowanceRates();
            try
            {
                string strCommand = "select * from ShiftAllowanceRates where ShiftAllowanceRateId=" + ShiftAllowanceRateId.ToString();
                DataTable objDataTable = SmartOfficePayroll_ReturnDataTable(strCommand, "");
                objShiftAllowanceRates.ShiftAllowanceRateId = Convert.ToInt32(objDataTable.Rows[0]["ShiftAllowanceRateId"]);
                // ShiftId has no DBNull check. A null value becomes "" and Convert.ToInt32 throws,
                // so DepartmentId, Days and the rate stay at their defaults.
                objShiftAllowanceRates.ShiftId = Convert.ToInt32(objDataTable.Rows[0]["ShiftId"].ToString());
                objShiftAllowanceRates.DepartmentId = objDataTable.Rows[0]["DepartmentId"] == DBNull.Value ? 0 : Convert.ToInt32(objDataTable.Rows[0]["DepartmentId"].ToString());
                objShiftAllowanceRates.Days = objDataTable.Rows[0]["Days"] == DBNull.Value ? 0 : Convert.ToInt16(objDataTable.Rows[0]["Days"].ToString());
                objShiftAllowanceRates.ShiftAllowanceRate = objDataTable.Rows[0]["ShiftAllowanceRate"] == DBNull.Value ? 0 : Convert.ToDouble(objDataTable.Rows[0]["ShiftAllowanceRate"].ToString());

                objDataTable.Dispose();
            }
            catch (Exception exp)
            {
            }
            return objShiftAllowanceRates;
        }

        /// <summary>
        /// A non-numeric id makes SqlInt throw before the delete runs.
        /// </summary>
        public string DeleteShiftAllowanceRates(string ShiftAllowanceRateId)
        {
            string strCommand = "Delete  from ShiftAllowanceRates where ShiftAllowanceRateId=" + SqlInt(ShiftAllowanceRateId);
            SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
            return "Basic Rate Deleted Successfully.";
        }

        public DataTable LoadDataGridShiftAllowanceRates()
        {
            DataTable objDataTable = new DataTable();
            // The inner joins drop rates whose ShiftId or DepartmentId has no matching shift or
            // department.
            string strCommand = "SELECT        ShiftAllowanceRates.ShiftAllowanceRateId, ShiftAllowanceRates.Days, ShiftAllowanceRates.ShiftId, ShiftAllowanceRates.ShiftAllowanceRate, ShiftAllowanceRates.DepartmentId, Shifts.ShiftCode, Departments.DepartmentSName " +
                                " FROM ShiftAllowanceRates INNER JOIN " +
                                " Shifts ON ShiftAllowanceRates.ShiftId = Shifts.ShiftId INNER JOIN " +
                                " Departments ON ShiftAllowanceRates.DepartmentId = Departments.DepartmentId";
            SmartOfficePayroll_FillDataTable(strCommand, "", objDataTable, "");
            return objDataTable;
        }

        #endregion

        #region DASlabRates
        /// <summary>
        /// Same update-or-insert pattern with no duplicate check, so slabs may overlap or repeat.
        /// </summary>
        public string AddorEditDASlabsRates(Hashtable objHashtable, string FilterExpression)
        {
            string strCommand = "";
            if (Convert.ToInt32(objHashtable["DASlabRateId"]) > 0)
            {
                objHashtable.Remove("DASlabRateId");
                strCommand = generateUpdateCommand("DASlabsRates", objHashtable, FilterExpression);
                SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
                return "DA Slabs Rate Updated Successfully.";
            }
            else
            {
                objHashtable.Remove("DASlabRateId");
                strCommand = generateInsertCommand("DASlabsRates", objHashtable);
                SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
                return "DA Slabs Rate Added Successfully.";
            }
        }

        /// <summary>
        /// Missing row or failed conversion: defaults are returned and the exception is discarded.
        /// </summary>
        public DASlabsRates GetDASlabRatesDetails(int DASlabRateId)
        {
            DASlabsRates objDASlabsRates = new DASlabsRates();
            try
            {
                string strCommand = "select * from DASlabsRates where DASlabRateId=" + DASlabRateId.ToString();
                DataTable objDataTable = SmartOfficePayroll_ReturnDataTable(strCommand, "");
                objDASlabsRates.DASlabRateId = Convert.ToInt32(objDataTable.Rows[0]["DASlabRateId"]);
                // The three amounts are read as decimals, and a null amount becomes 0.
                objDASlabsRates.BasicMultiplication = objDataTable.Rows[0]["BasicMultiplication"] == DBNull.Value ? 0 : Convert.ToDecimal(objDataTable.Rows[0]["BasicMultiplication"].ToString());
                objDASlabsRates.BasicStart = objDataTable.Rows[0]["BasicStart"] == DBNull.Value ? 0 : Convert.ToDecimal(objDataTable.Rows[0]["BasicStart"].ToString());
                objDASlabsRates.BasicEnd = objDataTable.Rows[0]["BasicEnd"] == DBNull.Value ? 0 : Convert.ToDecimal(objDataTable.Rows[0]["BasicEnd"].ToString());
                // PayrollMonth has no DBNull check. A null becomes "" and Convert.ToDateTime
                // throws; the catch then returns the object with the three amounts already filled.
                objDASlabsRates.PayrollMonth = Convert.ToDateTime(objDataTable.Rows[0]["PayrollMonth"].ToString());
                objDataTable.Dispose();
            }
            catch (Exception exp)
            {
            }
            return objDASlabsRates;
        }

        public string DeleteDASlabsRates(string DASlabRateId)
        {
            // A non-numeric id makes SqlInt throw before the delete runs.
            string strCommand = "Delete  from DASlabsRates where DASlabRateId=" + SqlInt(DASlabRateId);
            SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
            return "DA Slabs Rate Deleted Successfully.";
        }

        public DataTable LoadDataGridDASlabsRates()
        {
            DataTable objDataTable = new DataTable();
            string strCommand = "Select * from DASlabsRates";
            SmartOfficePayroll_FillDataTable(strCommand, "", objDataTable, "");
            return objDataTable;
        }

        #endregion

        #region Employee No Work Date
        /// <summary>
        /// Adds one no-work date for an employee. If that employee already has the same date, a
        /// message is returned instead of an exception and nothing is inserted.
        /// </summary>
        public string AssignEmployeeNoWorkDates(Hashtable objHashtable, string FilterExpression)
        {
            object objCount = SmartOfficePayroll_ExecuteScalarInt("SELECT COUNT(*) FROM EmployeeNoWorkDates where AttendanceDate = '" +
                EscapeSqlValue(objHashtable["AttendanceDate"]) + "' and EmployeeId=" + SqlInt(objHashtable["EmployeeId"]), "");
            if (Convert.ToInt16(objCount) > 0)
                return "Attendance Date Already exists for the Selected Employee.";
            else
            {
                // The insert writes only the date and the employee, so each call adds at most one
                // row.
                string strCommand = "INSERT INTO EmployeeNoWorkDates(AttendanceDate,EmployeeId) Values ('" + EscapeSqlValue(objHashtable["AttendanceDate"])
                   + "','" + EscapeSqlValue(objHashtable["EmployeeId"]) + "')";
                SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
                return "Employee NoWork Date Added Successfully.";
            }
        }

        /// <summary>
        /// Missing row or failed conversion: defaults are returned and the exception is discarded.
        /// </summary>
        public EmployeeNoWorkDates GetEmployeeNoWorkDatesDetails(int EmployeeNoWorkDateId)
        {
            EmployeeNoWorkDates objEmployeeNoWorkDates = new EmployeeNoWorkDates();
            try
            {
                string strCommand = "select * from EmployeeNoWorkDates where EmployeeNoWorkDateId=" + EmployeeNoWorkDateId.ToString();
                DataTable objDataTable = SmartOfficePayroll_ReturnDataTable(strCommand, "");
                objEmployeeNoWorkDates.EmployeeNoWorkDateId = Convert.ToInt32(objDataTable.Rows[0]["EmployeeNoWorkDateId"]);
                objEmployeeNoWorkDates.EmployeeId = Convert.ToInt32(objDataTable.Rows[0]["EmployeeId"].ToString());
                objEmployeeNoWorkDates.AttendanceDate = Convert.ToDateTime(objDataTable.Rows[0]["AttendanceDate"].ToString());
                objDataTable.Dispose();
            }
            catch (Exception exp)
            {
            }
            return objEmployeeNoWorkDates;
        }

        public void DeleteEmployeeNoWorkDates(string EmployeeNoWorkDateId)
        {
            // A non-numeric id makes SqlInt throw before the delete runs.
            string strCommand = "Delete  from EmployeeNoWorkDates where EmployeeNoWorkDateId=" + SqlInt(EmployeeNoWorkDateId);
            SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
        }

        /// <summary>
        /// FilterExpression is appended after "where" exactly as given. It must be a complete
        /// condition on columns of the joined tables, for example Employees.CompanyId=2.
        /// </summary>
        public DataTable LoadDataGridEmployeeNoWorkDates(string FilterExpression)
        {
            DataTable objDataTable = new DataTable();
            // The inner joins drop no-work dates whose employee, company or department row is
            // missing.
            string strCommand = "SELECT AttendanceDate,EmployeeCode,EmployeeName,CompanySName,DepartmentSName,Designation,EmployementType " +
                                "FROM ((EmployeeNoWorkDates INNER JOIN Employees ON EmployeeNoWorkDates.EmployeeId = Employees.EmployeeId) " +
                                "INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId " +
                                "where " + FilterExpression;
            SmartOfficePayroll_FillDataTable(strCommand, "", objDataTable, "");
            return objDataTable;
        }

        /// <summary>
        /// Works as an upsert. Any existing entries for the same employee and date are deleted
        /// first, and then one row is inserted, so exactly one replacement department remains for
        /// that employee and date.
        /// </summary>
        public void AssignReplacementDepartment(Hashtable objHashtable, string FilterExpression)
        {
            string strCommand = "";
            object objCount = SmartOfficePayroll_ExecuteScalarInt("SELECT COUNT(*) FROM ReplacementDepartment where AttendanceDate = '" +
                EscapeSqlValue(objHashtable["AttendanceDate"]) + "' and EmployeeId=" + SqlInt(objHashtable["EmployeeId"]), "");
            if (Convert.ToInt16(objCount) > 0)
            {
                strCommand = "Delete from ReplacementDepartment where AttendanceDate = '" +
                EscapeSqlValue(objHashtable["AttendanceDate"]) + "' and EmployeeId=" + SqlInt(objHashtable["EmployeeId"]);
                SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
            }

            strCommand = "INSERT INTO ReplacementDepartment(AttendanceDate,EmployeeId,DepartmentId) Values ('" + EscapeSqlValue(objHashtable["AttendanceDate"])
               + "','" + EscapeSqlValue(objHashtable["EmployeeId"]) + "','" + EscapeSqlValue(objHashtable["DepartmentId"]) + "')";
            SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
        }

        /// <summary>
        /// Missing row or failed conversion: defaults are returned and the exception is discarded.
        /// </summary>
        public ReplacementDepartment GetReplacementDepartmentDetails(int ReplacementDepartmentId)
        {
            ReplacementDepartment objReplacementDepartment = new ReplacementDepartment();
            try
            {
                string strCommand = "select * from ReplacementDepartment where ReplacementDepartmentId=" + ReplacementDepartmentId.ToString();
                DataTable objDataTable = SmartOfficePayroll_ReturnDataTable(strCommand, "");
                objReplacementDepartment.ReplacementDepartmentId = Convert.ToInt32(objDataTable.Rows[0]["ReplacementDepartmentId"]);
                objReplacementDepartment.EmployeeId = Convert.ToInt32(objDataTable.Rows[0]["EmployeeId"].ToString());
                objReplacementDepartment.AttendanceDate = Convert.ToDateTime(objDataTable.Rows[0]["AttendanceDate"].ToString());
                objReplacementDepartment.DepartmentId = Convert.ToInt32(objDataTable.Rows[0]["DepartmentId"].ToString());

                objDataTable.Dispose();
            }
            catch (Exception exp)
            {
            }
            return objReplacementDepartment;
        }

        public void DeleteReplacementDepartment(string ReplacementDepartmentId)
        {
            // A non-numeric id makes SqlInt throw before the delete runs.
            string strCommand = "Delete from ReplacementDepartment where ReplacementDepartmentId=" + SqlInt(ReplacementDepartmentId);
            SmartOfficePayroll_ExecuteNonQuery(strCommand, "");
        }

        /// <summary>
        /// FilterExpression is appended after "where" exactly as given and must be a complete
        /// condition. The result includes ReplacementDepartmentId, which is the key that
        /// GetReplacementDepartmentDetails and DeleteReplacementDepartment take.
        /// </summary>
        public DataTable LoadDataGridReplacementDepartment(string FilterExpression)
        {
            DataTable objDataTable = new DataTable();
            string strCommand = "SELECT AttendanceDate,ReplacementDepartmentId,EmployeeCode,EmployeeName,DepartmentSName,Employees.EmployeeId, Departments.DepartmentId " +
                                "FROM (ReplacementDepartment INNER JOIN Employees ON ReplacementDepartment.EmployeeId = Employees.EmployeeId) INNER JOIN Departments ON ReplacementDepartment.DepartmentId = Departments.DepartmentId " +
                                "where " + FilterExpression;
            SmartOfficePayroll_FillDataTable(strCommand, "", objDataTable, "");
            return objDataTable;
        }
        #endregion
    }
}
