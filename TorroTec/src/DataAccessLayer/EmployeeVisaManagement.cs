/*
 * Reads and writes EmployeeVisa rows with SQL built by concatenation: text values go through
 * EscapeSqlValue, and integer ids are appended directly. VisaCopy holds the file name of a visa
 * copy, which the first two methods read and replace. The get-by-id, delete, add and update
 * methods open a connection and close it in finally, even when the statement throws. The other
 * methods leave connection handling to the base class calls.
 */
using TorroTec.Models;
using System;
using System.Data;


namespace TorroTec.DataAccessLayer
{
    public class EmployeeVisaManagement : DatabaseGlobal
    {
        #region EmployeeVisaDelete
        //this method is to Get FileName By EmployeeID and VisaID
        public string GetFileNameformTable(int EmployeeId, int EmployeeVisaId)
        {
            
            // Returns VisaCopy of the single row matching both the employee and the visa id.
            string criteria = "Select VisaCopy from EmployeeVisa" + " WHERE EmployeeId = " + EmployeeId.ToString() + "and EmployeeVisaId=" + EmployeeVisaId.ToString();
            return SmartOfficePayroll_ExecuteScalarString(criteria, "");
        }
        //this method is to Update FileName in EmployeeVisa Table By EmployeeID and VisaID
        public void UpdateFileNameTOTable(string FileName, int EmployeeId, int EmployeeVisaId)
        {
            string criteria = "";
            // Replaces only the stored file name for the row matching both ids.
            criteria = "UPDATE  EmployeeVisa SET VisaCopy = '" + EscapeSqlValue(FileName) + "'"
                + " WHERE  EmployeeId = " + EmployeeId.ToString() + "and EmployeeVisaId=" + EmployeeVisaId.ToString();
            SmartOfficePayroll_ExecuteNonQuery(criteria, "");

        }
        #endregion
        #region Gets
        /// <summary>
        /// Fills the caller's table with every visa row of the employee; rows are added to whatever
        /// the table already holds.
        /// </summary>
        public void GetEmployeeVisaDetails(ref DataTable objDataTable, int EmployeeId)
        {
            string criteria = "";
            criteria = "Select * From EmployeeVisa" + " where EmployeeId='" + EmployeeId.ToString() + "'";
            SmartOfficePayroll_FillDataTable(criteria, "", objDataTable, "");
        }
        public EmployeeVisa GetEmployeeVisaDetailsById(int EmployeeVisaId, int EmployeeId)
        {
            DataTable dt = new DataTable();
            EmployeeVisa objEmployeeVisa = new EmployeeVisa();
            // Stays 0 when no row matches, so callers can test EmployeeVisaId for not-found.
            objEmployeeVisa.EmployeeVisaId = 0;
            try
            {
                OpenConnection();
                string strSelect = "SELECT * FROM  EmployeeVisa"
                    + " WHERE EmployeeVisaId = '" + EmployeeVisaId.ToString() + "'" + " and EmployeeId='" + EmployeeId.ToString() + "'";
                SmartOfficePayroll_FillDataTable(strSelect, "", dt, "");
                if (dt.Rows.Count > 0)
                {
                    objEmployeeVisa.EmployeeVisaId = Convert.ToInt32(dt.Rows[0]["EmployeeVisaId"]);
                    objEmployeeVisa.EmployeeId = Convert.ToInt32(dt.Rows[0]["EmployeeId"]);
                    objEmployeeVisa.Name = Convert.ToString(dt.Rows[0]["Name"]);
                    objEmployeeVisa.Country = Convert.ToString(dt.Rows[0]["Country"]);
                    // A database null in IssueDate or ValidTill makes Convert.ToDateTime throw.
                    objEmployeeVisa.IssueDate = Convert.ToDateTime(dt.Rows[0]["IssueDate"]);
                    objEmployeeVisa.ValidTill = Convert.ToDateTime(dt.Rows[0]["ValidTill"]);
                    objEmployeeVisa.VisaType = Convert.ToString(dt.Rows[0]["VisaType"]);
                    // ToString turns a database null into an empty string.
                    objEmployeeVisa.VisaNumber = dt.Rows[0]["VisaNumber"].ToString();
                    objEmployeeVisa.VisaCopy = dt.Rows[0]["VisaCopy"].ToString();
                }
            }
            finally
            {
                dt.Dispose();
                CloseConnection();
            }
            return objEmployeeVisa;
        }
        #endregion
        #region Delete
        //To Delete Employee Visa
        public void DeleteEmployeeVisa(int EmployeeVisaId)
        {
            try
            {
                OpenConnection();
                // Deletes by visa id alone, whichever employee owns it.
                string strdelete = "DELETE from EmployeeVisa where EmployeeVisaId=" + EmployeeVisaId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(strdelete, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion
        #region Add
        public void AddEmployeeVisa(EmployeeVisa objEmployeeVisa)
        {
            try
            {
                OpenConnection();
                // INSERT ... SELECT adds one row; dates are written with DateTime.ToString(), that
                // is in the current culture's format.
                string strinsert = "INSERT INTO EmployeeVisa (EmployeeId, Name, Country, IssueDate,ValidTill,VisaType,VisaNumber,VisaCopy)"
                  + " SELECT '" + objEmployeeVisa.EmployeeId.ToString() + "', '" + EscapeSqlValue(objEmployeeVisa.Name) + "', '" + EscapeSqlValue(objEmployeeVisa.Country) + "', '"+ objEmployeeVisa.IssueDate.ToString() + "', '" + objEmployeeVisa.ValidTill.ToString() + "', '" + EscapeSqlValue(objEmployeeVisa.VisaType) + "', '" + EscapeSqlValue(objEmployeeVisa.VisaNumber) + "','" + EscapeSqlValue(objEmployeeVisa.VisaCopy) + "'";
                SmartOfficePayroll_ExecuteNonQuery(strinsert, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion
        #region Update
        public void UpdateEmployeeVisa(EmployeeVisa objEmployeeVisa)
        {
            try
            {
                OpenConnection();

                // Overwrites every column, including EmployeeId, of the row with this
                // EmployeeVisaId.
                string strupdate = "UPDATE EmployeeVisa SET EmployeeId ='" + objEmployeeVisa.EmployeeId.ToString()
                    + "', Name ='" + EscapeSqlValue(objEmployeeVisa.Name)
                    + "', Country ='" + EscapeSqlValue(objEmployeeVisa.Country)
                    + "', IssueDate = '" + objEmployeeVisa.IssueDate.ToString()
                    + "', ValidTill ='" + objEmployeeVisa.ValidTill.ToString()
                    + "', VisaType = '" + EscapeSqlValue(objEmployeeVisa.VisaType)
                    + "', VisaNumber ='" + EscapeSqlValue(objEmployeeVisa.VisaNumber)
                    + "', VisaCopy = '" + EscapeSqlValue(objEmployeeVisa.VisaCopy) + "'"
                    + " WHERE EmployeeVisaId=" + objEmployeeVisa.EmployeeVisaId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(strupdate, "");
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion

    }
}
