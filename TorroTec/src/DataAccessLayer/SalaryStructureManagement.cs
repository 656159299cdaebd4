/*
 * Reads and writes salary structure rows in PRoll_SalaryStructure and answers questions about
 * them. Each SQL statement is built as a string, with #-delimited dates, and run through execute
 * helpers inherited from DatabaseGlobal. Most methods wrap their work in OpenConnection and a
 * finally that calls CloseConnection, so the connection is released even when a guard throws. Text
 * values pass through EscapeSqlValue, and ids given as strings pass through SqlNumber, which turns
 * anything non-numeric into NULL. Add, update and delete first run a check query and throw before
 * writing when it finds a conflict, while ExportEmployeeSalaryDetails combines structures, working
 * employees and their latest gross and CTC figures into a per-structure summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Web;
using TorroTec.Models;
using ralroNor.Data_Access_Layler;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Declares no fields of its own; every method relies on the connection and query helpers of
    /// DatabaseGlobal.
    /// </summary>
    public class SalaryStructureManagement : DatabaseGlobal
    {
        /// <summary>
        /// Inserts a new structure only when no existing row has the same name. Boolean flags are
        /// spliced in through ToString, so they reach the SQL as the keywords True or False,
        /// unquoted like the numeric ids.
        /// </summary>
        public void AddSalaryStructure(SalaryStructure objSalaryStructure)
        {
            try
            {
                OpenConnection();

                // The name must be unique; EscapeSqlValue doubles single quotes so a name like O'Neil
                // stays inside the literal.
                String CheckQuery = "select 1 from PRoll_SalaryStructure where SalaryStructureName='" + EscapeSqlValue(objSalaryStructure.SalaryStructureName) + "'";
                int Count = SmartOfficePayroll_ExecuteScalarInt(CheckQuery);

                // Any value above zero means a row with that name exists; throwing here leaves the
                // table unchanged and the finally still closes the connection.
                if (Count > 0)
                {
                    throw new Exception("SalaryStructure Name is already exists., 18, 0");
                }

                string sql = "INSERT INTO PRoll_SalaryStructure (SalaryStructureName, IsSalaryRateDefinedOnGross, Remarks,IsActualDaysPerMonth,IsOnlyWorkingDays,IsFixed30DaysInMonth,IsEditableDaysInMonth,SalaryCalendarDays,IsMidOfMonth,FormulaId,SalaryCalendarFormulaId) Values ('" + EscapeSqlValue(objSalaryStructure.SalaryStructureName) + "', " + objSalaryStructure.IsSalaryRateDefinedOnGross.ToString() + ", '" + EscapeSqlValue(objSalaryStructure.Remarks) + "'," + objSalaryStructure.IsActualDaysPerMonth.ToString() + "," + objSalaryStructure.IsOnlyWorkingDays.ToString() + "," + objSalaryStructure.IsFixed30DaysInMonth.ToString() + "," + objSalaryStructure.IsEditableDaysInMonth.ToString() + "," + objSalaryStructure.SalaryCalendarDays.ToString() + "," + objSalaryStructure.IsMidOfMonth.ToString() + "," + objSalaryStructure.FormulaId.ToString() + "," + objSalaryStructure.SalaryCalendarFormulaId.ToString() + ")";

                SmartOfficePayroll_ExecuteNonQuery(sql);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds one row per salary structure holding the summed gross salary and CTC of its
        /// working employees as of the payroll month. Employees are loaded once and filtered in
        /// memory per structure, while each employee's figures cost one query. Example: two working
        /// employees whose latest rows show gross 1000 and 1500 and CTC 1200 and 1800 give a row
        /// with 2500 and 3000. A structure with no working employees still appears, with both
        /// totals zero.
        /// </summary>
        public DataTable ExportEmployeeSalaryDetails(string PayrollMonth)
        {

            DataTable result = new DataTable();

            result.Columns.Add("SalaryStructureName", typeof(string));
            result.Columns.Add("GrossSalary", typeof(decimal));
            result.Columns.Add("CTC", typeof(decimal));
            DataTable CommonGetDataTable = new DataTable();
            DataGridDAL dgv = new DataGridDAL();

            DataTable dtEmployee = new DataTable();

            // Only active, working employees are loaded; their SalaryStructureId is matched
            // against each structure below.
            string sql = "Select SalaryStructureId,EmployeeId,Employeecode,EmployeeName from employees where RecordStatus=1 and Status='Working'";

            dgv.getDataGridRecordsWithSQL(sql, ref dtEmployee);


            SalaryStructureManagement objSalaryStructureManagement = new SalaryStructureManagement();
            // The structure list comes from a separate instance, which opens and closes its own
            // connection.
            DataTable dtSalaryStructures = objSalaryStructureManagement.GetSalaryStructuresDataTable();

            foreach (DataRow row_SalaryStructures in dtSalaryStructures.Rows)
            {
                string SalaryStructureId = row_SalaryStructures["SalaryStructureId"].ToString();
                string SalaryStructureName = row_SalaryStructures["SalaryStructureName"].ToString();

                decimal GrossAmount = 0;
                decimal CTCAmount = 0;

                // DataTable.Select filters the rows already in memory, so no query runs here; an
                // employee whose structure id matches no structure is never summed.
                DataRow[] drEmployees = dtEmployee.Select("SalaryStructureId=" + SalaryStructureId);

                foreach (DataRow row_Employees in drEmployees)
                {

                    DataTable dt = new DataTable();
                    // Takes the most recent salary row effective on or before the payroll month by
                    // ordering EffectiveFrom descending and keeping the top one. PayrollMonth is
                    // parsed by Convert.ToDateTime under the current culture and rewritten as
                    // yyyy-MM-dd between # delimiters.
                    sql = " select  top 1 GrossSalary,CTC from EmployeesGrossCTC   where EmployeeId=" + row_Employees["EmployeeId"].ToString() + " and EmployeesGrossCTC.EffectiveFrom<=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# order by EffectiveFrom desc";
                    dgv.getDataGridRecordsWithSQL(sql, ref dt);

                    decimal GrossSalary = 0;
                    decimal CTC = 0;

                    // An employee with no effective salary row adds zero to both totals.
                    if (dt.Rows.Count > 0)
                    {
                        GrossSalary = Convert.ToDecimal(dt.Rows[0]["GrossSalary"]);
                        CTC = Convert.ToDecimal(dt.Rows[0]["CTC"]);
                    }

                    GrossAmount += GrossSalary;
                    CTCAmount += CTC;

                }

                result.Rows.Add(SalaryStructureName, GrossAmount, CTCAmount);



            }



            return result;
        }
        /// <summary>
        /// Returns the IsOpenComponent flag of the head with this name inside the given structure;
        /// the join to PRoll_SalaryHeads lets the caller pass a head name instead of an id. A
        /// non-numeric structure id becomes NULL and so matches no row.
        /// </summary>
        public bool IsOpenComponentBySalaryHeadName(string SalaryHeadName,string SalaryStructureId)
        {
            bool result = false;
            try
            {
                OpenConnection();

                string CheckQuery = "select IsOpenComponent from PRoll_SalaryStructureHeads inner join PRoll_SalaryHeads on PRoll_SalaryStructureHeads.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId  where PRoll_SalaryHeads.SalaryHeadName='" + EscapeSqlValue(SalaryHeadName) + "' and SalaryStructureId="+ SqlNumber(SalaryStructureId);
                result = SmartOfficePayroll_ExecuteScalarBool(CheckQuery);
            }
            finally
            {
                CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Same lookup keyed directly on the head id, so no join is needed; both ids pass through
        /// SqlNumber.
        /// </summary>
        public bool IsOpenComponentBySalaryHeadId(string SalaryHeadId, string SalaryStructureId)
        {
            bool result = false;
            try
            {
                OpenConnection();

                string CheckQuery = "select IsOpenComponent from PRoll_SalaryStructureHeads   where SalaryHeadId=" + SqlNumber(SalaryHeadId) + " and SalaryStructureId=" + SqlNumber(SalaryStructureId);
                result = SmartOfficePayroll_ExecuteScalarBool(CheckQuery);
            }
            finally
            {
                CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Rewrites every column of the structure identified by SalaryStructureId. The uniqueness
        /// check excludes the row being updated, so saving under its current name passes, while
        /// taking another structure's name throws before the update.
        /// </summary>
        public void UpdateSalaryStructure(SalaryStructure objSalaryStructure)
        {
            try
            {
                OpenConnection();

                String CheckQuery = "select 1 from PRoll_SalaryStructure where SalaryStructureName='" + EscapeSqlValue(objSalaryStructure.SalaryStructureName) + "' and SalaryStructureId<> " + objSalaryStructure.SalaryStructureId.ToString();
                int Count = SmartOfficePayroll_ExecuteScalarInt(CheckQuery);

                if (Count > 0)
                {
                    throw new Exception("SalaryStructure Name is already exists., 18, 0");
                }

                string sql = " UPDATE PRoll_SalaryStructure SET SalaryStructureName = '" + EscapeSqlValue(objSalaryStructure.SalaryStructureName) + "',  IsSalaryRateDefinedOnGross = " + objSalaryStructure.IsSalaryRateDefinedOnGross.ToString() + ", Remarks = '" + EscapeSqlValue(objSalaryStructure.Remarks) + "', IsActualDaysPerMonth=" + objSalaryStructure.IsActualDaysPerMonth.ToString() + ",IsOnlyWorkingDays=" + objSalaryStructure.IsOnlyWorkingDays.ToString() + "," +
                                "       IsFixed30DaysInMonth=" + objSalaryStructure.IsFixed30DaysInMonth.ToString() + "," +
                                "       IsEditableDaysInMonth=" + objSalaryStructure.IsEditableDaysInMonth.ToString() + "," +
                                "   SalaryCalendarDays=" + objSalaryStructure.SalaryCalendarDays.ToString() + "," +
                                "  IsMidOfMonth=" + objSalaryStructure.IsMidOfMonth.ToString() + ",FormulaId=" + objSalaryStructure.FormulaId.ToString() + ",SalaryCalendarFormulaId=" + objSalaryStructure.SalaryCalendarFormulaId.ToString() +
                                " WHERE " +
                                 " SalaryStructureId = " + objSalaryStructure.SalaryStructureId.ToString() + "   ";

                SmartOfficePayroll_ExecuteNonQuery(sql);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Loads one structure by id; when no row matches, the returned object keeps
        /// SalaryStructureId 0. Nullable flag columns read as false and nullable formula ids as 0
        /// when they hold DBNull, whereas IsSalaryRateDefinedOnGross is converted without a DBNull
        /// test.
        /// </summary>
        public SalaryStructure GetSalaryStructureDetails(int SalaryStructureId)
        {
            DataSet ds = new DataSet();
            SalaryStructure objSalaryStructure = new SalaryStructure { SalaryStructureId = 0 };
            try
            {
                OpenConnection();
                string sql = "SELECT *  FROM  PRoll_SalaryStructure WHERE SalaryStructureId = " + SalaryStructureId.ToString();

                SmartOfficePayroll_FillDataset(sql, "", ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    objSalaryStructure.SalaryStructureId = Convert.ToInt16(ds.Tables[0].Rows[0]["SalaryStructureId"]);
                    objSalaryStructure.SalaryStructureName = Convert.ToString(ds.Tables[0].Rows[0]["SalaryStructureName"]);
                    objSalaryStructure.Remarks = Convert.ToString(ds.Tables[0].Rows[0]["Remarks"]);
                    objSalaryStructure.IsSalaryRateDefinedOnGross = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsSalaryRateDefinedOnGross"]);
                    // The DBNull test short-circuits the &&, so Convert.ToBoolean is only reached
                    // for a non-null value.
                    objSalaryStructure.IsActualDaysPerMonth = ds.Tables[0].Rows[0]["IsActualDaysPerMonth"] != DBNull.Value && Convert.ToBoolean(ds.Tables[0].Rows[0]["IsActualDaysPerMonth"]);
                    objSalaryStructure.IsOnlyWorkingDays = ds.Tables[0].Rows[0]["IsOnlyWorkingDays"] != DBNull.Value && Convert.ToBoolean(ds.Tables[0].Rows[0]["IsOnlyWorkingDays"]);
                    objSalaryStructure.IsFixed30DaysInMonth = ds.Tables[0].Rows[0]["IsFixed30DaysInMonth"] != DBNull.Value && Convert.ToBoolean(ds.Tables[0].Rows[0]["IsFixed30DaysInMonth"]);
                    objSalaryStructure.IsMidOfMonth= ds.Tables[0].Rows[0]["IsMidOfMonth"] != DBNull.Value && Convert.ToBoolean(ds.Tables[0].Rows[0]["IsMidOfMonth"]);
                    objSalaryStructure.IsEditableDaysInMonth = ds.Tables[0].Rows[0]["IsEditableDaysInMonth"] != DBNull.Value && Convert.ToBoolean(ds.Tables[0].Rows[0]["IsEditableDaysInMonth"]);
                    // DBNull gives 0; any other value goes through Convert.ToInt16.
                    objSalaryStructure.FormulaId = ds.Tables[0].Rows[0]["FormulaId"] != DBNull.Value ? Convert.ToInt16(ds.Tables[0].Rows[0]["FormulaId"]) : 0; ;
                    objSalaryStructure.SalaryCalendarFormulaId = ds.Tables[0].Rows[0]["SalaryCalendarFormulaId"] != DBNull.Value ? Convert.ToInt16(ds.Tables[0].Rows[0]["SalaryCalendarFormulaId"]) : 0; ;
                    


                }
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objSalaryStructure;
        }

        /// <summary>
        /// Returns all structures as model objects mapped by CommonFunction.ConvertDataTable; an
        /// empty table gives an empty list.
        /// </summary>
        public List<SalaryStructure> GetSalaryStructures()
        {
            DataSet ds = new DataSet();
            List<SalaryStructure> objSalaryStructures = new List<SalaryStructure>();
            try
            {
                OpenConnection();
                string sql = " SELECT *  FROM   PRoll_SalaryStructure  ";

                SmartOfficePayroll_FillDataset(sql, "", ds);
                objSalaryStructures = CommonFunction.ConvertDataTable<SalaryStructure>(ds.Tables[0]);

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objSalaryStructures;
        }

        /// <summary>
        /// Returns whatever SmartOfficePayroll_ExecuteScalarString yields for the id; a non-numeric
        /// id becomes NULL through SqlNumber and matches no row.
        /// </summary>
        public string GetSalaryStructuresNameById(string SalaryStructureId)
        {
            string SalaryStructureName = "";
            try
            {
                OpenConnection();
                string sql = " SELECT SalaryStructureName  FROM   PRoll_SalaryStructure where SalaryStructureId= " + SqlNumber(SalaryStructureId);

                SalaryStructureName = SmartOfficePayroll_ExecuteScalarString(sql);

            }
            finally
            {

                CloseConnection();
            }
            return SalaryStructureName;
        }

        /// <summary>
        /// Returns every structure row as a DataTable; ExportEmployeeSalaryDetails reads its
        /// SalaryStructureId and SalaryStructureName columns.
        /// </summary>
        public DataTable GetSalaryStructuresDataTable()
        {
            DataSet ds = new DataSet();
            List<SalaryStructure> objSalaryStructures = new List<SalaryStructure>();
            try
            {
                OpenConnection();
                string sql = " SELECT *  FROM   PRoll_SalaryStructure  ";       

                SmartOfficePayroll_FillDataset(sql, "", ds);

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Each id passes through Convert.ToInt16 before being stored as an int, so a value outside
        /// the short range throws an OverflowException.
        /// </summary>
        public List<int> GetSalaryStructureIds()
        {
            DataSet ds = new DataSet();
            List<int> SalaryStructureIds = new List<int>();
            try
            {
                OpenConnection();
                string sql = "SELECT SalaryStructureId  FROM   PRoll_SalaryStructure  ";

                SmartOfficePayroll_FillDataset(sql, "", ds);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SalaryStructureIds.Add(Convert.ToInt16(dr["SalaryStructureId"]));
                }
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return SalaryStructureIds;
        }


        /// <summary>
        /// Deletes a structure only after two guards pass: no salary heads may be assigned to it,
        /// and no active working employee may use it. Either guard throws before the DELETE runs,
        /// so the row stays in place.
        /// </summary>
        public void DeleteSalaryStructure(int SalaryStructureId)
        {
            try
            {
                OpenConnection();
                string CommonQuery = "select 1 from PRoll_SalaryStructureHeads where SalaryStructureId=" + SalaryStructureId.ToString();
                int CheckCount = SmartOfficePayroll_ExecuteScalarInt(CommonQuery);

                if (CheckCount > 0)
                {
                    throw new Exception("SalaryStructure cannot be deleted; Salary Heads are assigned for this salary structure., 18, 0");
                }


                // Employees that are not working, or whose RecordStatus is not 1, do not block
                // deletion.
                CommonQuery = "select 1 from Employees where SalaryStructureId=" + SalaryStructureId.ToString() + " and RecordStatus=1 and Status='Working'";
                CheckCount = SmartOfficePayroll_ExecuteScalarInt(CommonQuery);
                if (CheckCount > 0)
                {
                    throw new Exception("SalaryStructure cannot be deleted; it is used in Employees., 18, 0");
                }



                string sql = "DELETE  FROM  PRoll_SalaryStructure WHERE  SalaryStructureId = " + SalaryStructureId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(sql);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Answers for all structures together, not one: true when at least one structure has
        /// IsEditableDaysInMonth set, false whenever the helper returns zero or less.
        /// </summary>
        public bool IsEditableDaysInMonth()
        {
            bool objReturn = false;
            try
            {
                OpenConnection();
                string sql = "select 1 from PRoll_SalaryStructure where IsEditableDaysInMonth='true'";

                int cnt = SmartOfficePayroll_ExecuteScalarInt(sql);
                if (cnt > 0)
                {
                    objReturn = true;
                }
                else
                {
                    objReturn = false;
                }
            }
            finally
            {
                CloseConnection();
            }

            return objReturn;
        }
        /// <summary>
        /// Same pattern as IsEditableDaysInMonth, applied to the IsMidOfMonth flag across all
        /// structures.
        /// </summary>
        public bool IsMidOfMonthInMonth()
        {
            bool objReturn = false;
            try
            {
                OpenConnection();
                string sql = "select 1 from PRoll_SalaryStructure where IsMidOfMonth='true'";

                int cnt = SmartOfficePayroll_ExecuteScalarInt(sql);
                if (cnt > 0)
                {
                    objReturn = true;
                }
                else
                {
                    objReturn = false;
                }
            }
            finally
            {
                CloseConnection();
            }

            return objReturn;
        }

        /// <summary>
        /// Turns a string id into a SQL number literal: text that long.TryParse accepts is written
        /// back as digits, anything else as NULL. Example: "42" gives 42, " 7 " gives 7, while ""
        /// or "4a" gives NULL, and an equality test against NULL matches no row.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }
    }
}
