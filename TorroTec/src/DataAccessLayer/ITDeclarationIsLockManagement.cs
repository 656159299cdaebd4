/*
 * Reads and writes per-employee, per-financial-year lock flags in
 * Proll_ITDeclarationIsRelesedLock. GetITDeclarationIsLockList gets a DataTable from
 * GetITDeclarationIsLockDataTable and maps it to ITDeclarationIsLock objects.
 * CheckWhetherEmployeeExists adds a row with IsRelesedLock 0 for each working, active employee
 * that has no row for the year. AddITDeclarationIsLock replaces one employee's row by deleting and
 * then inserting. Every method except the list mapper opens the inherited connection and closes it
 * in finally.
 */
namespace TorroTec.DataAccessLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using TorroTec.Models;

    public class ITDeclarationIsLockManagement : DatabaseGlobal
    {
        public DataTable GetITDeclarationIsLockDataTable(int FinancialYear)
        {
            DataTable objDataTable = new DataTable();
            try
            {
                OpenConnection();
                // The RIGHT JOIN keeps employees that have no lock row, with null lock columns,
                // and the "FinancialYear is null" test keeps those rows. An employee whose lock
                // rows all belong to other years gets no null row and is therefore missing from
                // the result.
                string strQuery = "SELECT Employees.EmployeeId, Employees.EmployeeCode,Employees.CompanyId, Employees.EmployeeName, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, Proll_ITDeclarationIsRelesedLock.IsRelesedLock, Proll_ITDeclarationIsRelesedLock.FinancialYear " +
                                    "FROM (((Proll_ITDeclarationIsRelesedLock RIGHT JOIN Employees ON Proll_ITDeclarationIsRelesedLock.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId " +
                                    "where  (FinancialYear = " + FinancialYear.ToString() + " or FinancialYear is null) and Employees.RecordStatus=1";
                SmartOfficePayroll_FillDataTable(strQuery, "", objDataTable, "");
            }
            finally
            {
                CloseConnection();
            }
            return objDataTable;
        }

        string EmployeeIds = string.Empty;

        /// <summary>
        /// Despite its name, this method writes data. It runs one lookup per working, active
        /// employee and inserts a row with IsRelesedLock 0 only where none exists for
        /// FinancialYear. Existing rows, locked or not, are left unchanged.
        /// </summary>
        public void CheckWhetherEmployeeExists(int FinancialYear)
        {
            DataTable objDataTable = new DataTable();
            
            try
            {
                OpenConnection();
                DataTable objEmployeeTable = new DataTable();
                string strSQL = "SELECT EmployeeId From Employees where Status='Working' and RecordStatus=1";
                SmartOfficePayroll_FillDataTable(strSQL, "", objEmployeeTable, "");

                foreach (DataRow objRow in objEmployeeTable.Rows)
                {
                    string strEmployeeId = objRow["EmployeeId"].ToString();
                    strSQL = "SELECT 1 From Proll_ITDeclarationIsRelesedLock where EmployeeId=" + strEmployeeId + " and FinancialYear=" + FinancialYear.ToString();
                    // A matching row yields 1; a result of 0 is treated as "no row" and triggers
                    // the insert.
                    int intCount = SmartOfficePayroll_ExecuteScalarInt(strSQL, "");
                    if (intCount == 0)
                    {
                        strSQL = "insert into Proll_ITDeclarationIsRelesedLock(EmployeeId,FinancialYear,IsRelesedLock) values(" + strEmployeeId + "," + FinancialYear.ToString() + ",0)";
                        SmartOfficePayroll_ExecuteNonQuery(strSQL, "");
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Column names in the query result must match ITDeclarationIsLock properties for
        /// ConvertDataTable to fill them.
        /// </summary>
        public List<ITDeclarationIsLock> GetITDeclarationIsLockList(int FinancialYear)
        {
            List<ITDeclarationIsLock> objITDeclarationIsLockList = new List<ITDeclarationIsLock>();
            DataTable objITDeclarationIsLockTable = GetITDeclarationIsLockDataTable(FinancialYear);
            objITDeclarationIsLockList = CommonFunction.ConvertDataTable<ITDeclarationIsLock>(objITDeclarationIsLockTable);
            return objITDeclarationIsLockList;
        }

        /// <summary>
        /// Deleting before inserting leaves exactly one row for this employee and year after the
        /// call, whatever rows existed before.
        /// </summary>
        public void AddITDeclarationIsLock(ITDeclarationIsLock objITDeclarationIsLock)
        {
            try
            {
                OpenConnection();
                // EmployeeIds must convert to a single integer, so "42" works. Anything
                // Convert.ToInt32 rejects throws before the delete runs.
                string strEmployeeId = Convert.ToInt32(objITDeclarationIsLock.EmployeeIds).ToString();
                string strSQL = "Delete from Proll_ITDeclarationIsRelesedLock where EmployeeId = " + strEmployeeId + 
                                " and FinancialYear = " + objITDeclarationIsLock.FinancialYear.ToString();
                SmartOfficePayroll_ExecuteNonQuery(strSQL, "");

                strSQL = " INSERT INTO Proll_ITDeclarationIsRelesedLock (EmployeeId, FinancialYear, IsRelesedLock) Values (" +
                        strEmployeeId + ", " + objITDeclarationIsLock.FinancialYear.ToString() + ", " + objITDeclarationIsLock.IsRelesedLock.ToString() + ")";
                SmartOfficePayroll_ExecuteNonQuery(strSQL, "");
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
