/*
 * Reads and writes rows of the EmployeePassport table through query helpers inherited from
 * DatabaseGlobal. Each method builds one SQL statement by concatenating its arguments and runs it
 * with one of those helpers. Text values are passed through EscapeSqlValue and dates through
 * SqlDate before being spliced into quotes. The PassportCopy column, which holds a file name, is
 * written by the insert and the update, and is also read and rewritten on its own by the file name
 * pair, which keys on employee and passport IDs together. Methods that call OpenConnection close
 * it again in a finally block, so the connection is released even when the statement throws.
 */
using TorroTec.Models;
using System;
using System.Data;
using System.Globalization;


namespace TorroTec.DataAccessLayer
{
    public class EmployeePassportManagement : DatabaseGlobal
    {
        /// <summary>
        /// Returns the PassportCopy value that AddEmployeePassport, UpdateEmployeePassport or
        /// UpdateFileNameTOTable last stored. The row must match both IDs, so a passport ID
        /// belonging to a different employee finds nothing.
        /// </summary>
        public string GetFileNameformTable(int EmployeeId, int EmployeePassportId)
        {
            string strSQL = "Select PassportCopy from EmployeePassport WHERE EmployeeId = " + EmployeeId + " and EmployeePassportId=" + EmployeePassportId;
            return SmartOfficePayroll_ExecuteScalarString(strSQL);
        }
        /// <summary>
        /// Rewrites only the PassportCopy column, leaving every other passport field untouched. It
        /// uses the same two-ID key as GetFileNameformTable, so both can be used together to read
        /// and replace the stored file name.
        /// </summary>
        public void UpdateFileNameTOTable(string FileName, int EmployeeId, int EmployeePassportId)
        {
            string strSql = "";
            strSql = "UPDATE  EmployeePassport SET PassportCopy = '" + EscapeSqlValue(FileName) + "'  WHERE  EmployeeId = " + EmployeeId + " and EmployeePassportId=" + EmployeePassportId;

            SmartOfficePayroll_ExecuteNonQuery(strSql);
        }
        /// <summary>
        /// Fills the caller's table with every passport row of the employee. The table is passed by
        /// ref and is owned and disposed by the caller. The ID is written as quoted text here,
        /// whereas the file name methods write it unquoted.
        /// </summary>
        public void GetEmployeePassportDetails(ref DataTable objDataTable, int EmployeeId)
        {
            string strSql = "";
            strSql = "Select * From EmployeePassport where EmployeeId='" + EmployeeId + "'";
            SmartOfficePayroll_FillDataTable(strSql, "", objDataTable);
        }
        public EmployeePassport GetEmployeePassportDetailsById(int EmployeePassportId, int EmployeeId)
        {
            DataTable objDataTable = new DataTable();
            // An EmployeePassportId of 0 in the returned object tells the caller that no row
            // matched both IDs.
            EmployeePassport objEmployeePassport = new EmployeePassport { EmployeePassportId = 0 };
            try
            {
                OpenConnection();
                string queryString = "SELECT * FROM  EmployeePassport WHERE EmployeePassportId = '" + EmployeePassportId + "' and EmployeeId='" + EmployeeId + "'";
                SmartOfficePayroll_FillDataTable(queryString, "", objDataTable);
                // Only the first row is copied. Convert.ToString and DataRow ToString turn a
                // database null into an empty string, but Convert.ToDateTime throws on a null
                // IssueDate or ValidTill, so those two columns must hold values.
                if (objDataTable.Rows.Count > 0)
                {
                    objEmployeePassport.EmployeePassportId = Convert.ToInt32(objDataTable.Rows[0]["EmployeePassportId"]);
                    objEmployeePassport.EmployeeId = Convert.ToInt32(objDataTable.Rows[0]["EmployeeId"]);
                    objEmployeePassport.Name = Convert.ToString(objDataTable.Rows[0]["Name"]);
                    objEmployeePassport.IssueDate = Convert.ToDateTime(objDataTable.Rows[0]["IssueDate"]);
                    objEmployeePassport.ValidTill = Convert.ToDateTime(objDataTable.Rows[0]["ValidTill"]);
                    objEmployeePassport.SurName = Convert.ToString(objDataTable.Rows[0]["SurName"]);
                    objEmployeePassport.MiddleName = objDataTable.Rows[0]["MiddleName"].ToString();
                    objEmployeePassport.GivenName = objDataTable.Rows[0]["GivenName"].ToString();
                    objEmployeePassport.Address1 = objDataTable.Rows[0]["Address1"].ToString();
                    objEmployeePassport.Address2 = Convert.ToString(objDataTable.Rows[0]["Address2"]);
                    objEmployeePassport.Address3 = Convert.ToString(objDataTable.Rows[0]["Address3"]);
                    objEmployeePassport.CurrentlyWith = objDataTable.Rows[0]["CurrentlyWith"].ToString();
                    objEmployeePassport.Country = Convert.ToString(objDataTable.Rows[0]["Country"]);
                    objEmployeePassport.PassportNo = Convert.ToString(objDataTable.Rows[0]["PassportNo"]);
                    objEmployeePassport.PassportType = Convert.ToString(objDataTable.Rows[0]["PassportType"]);
                    objEmployeePassport.IssuePlace = Convert.ToString(objDataTable.Rows[0]["IssuePlace"]);
                    objEmployeePassport.IssueCity = Convert.ToString(objDataTable.Rows[0]["IssueCity"]);
                    objEmployeePassport.PassportCopy = Convert.ToString(objDataTable.Rows[0]["PassportCopy"]);



                }
            }
            finally
            {
                // Runs whether or not the mapping throws, so the table and the connection are both
                // released on a failed conversion.
                objDataTable.Dispose();
                CloseConnection();
            }
            return objEmployeePassport;
        }
        /// <summary>
        /// Deletes by passport ID alone, without checking which employee owns the row.
        /// </summary>
        public void DeleteEmployeePassport(int EmployeePassportId)
        {
            try
            {
                OpenConnection();

                string queryString = "DELETE from EmployeePassport where EmployeePassportId=" + EmployeePassportId;

                SmartOfficePayroll_ExecuteNonQuery(queryString);
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Inserts all passport fields as one new row. The row's EmployeePassportId is not supplied
        /// by this statement, and this method does not return it.
        /// </summary>
        public void AddEmployeePassport(EmployeePassport objEmployeePassport)
        {
            try
            {
                OpenConnection();

                // The dates are concatenated in a culture-independent ISO 8601 format, so the
                // database parses them the same way whatever the current culture.
                string sqlQuery = @"INSERT INTO EmployeePassport (EmployeeId, Name, SurName,MiddleName,GivenName,Address1,Address2,Address3,CurrentlyWith,Country,PassportNo,PassportType,IssuePlace,IssueCity,PassportCopy,IssueDate,ValidTill)
                SELECT '" + objEmployeePassport.EmployeeId + "', '" + EscapeSqlValue(objEmployeePassport.Name) + "', '" + EscapeSqlValue(objEmployeePassport.SurName) + "', '" + EscapeSqlValue(objEmployeePassport.MiddleName) + "', '" + EscapeSqlValue(objEmployeePassport.GivenName) + "', '" + EscapeSqlValue(objEmployeePassport.Address1) + "'," +
                "'" + EscapeSqlValue(objEmployeePassport.Address2) + "', '" + EscapeSqlValue(objEmployeePassport.Address3) + "', '" + EscapeSqlValue(objEmployeePassport.CurrentlyWith) + "', '" + EscapeSqlValue(objEmployeePassport.Country) + "', '" + EscapeSqlValue(objEmployeePassport.PassportNo) + "', '" + EscapeSqlValue(objEmployeePassport.PassportType) + "'," +
                "'" + EscapeSqlValue(objEmployeePassport.IssuePlace) + "','" + EscapeSqlValue(objEmployeePassport.IssueCity) + "','" + EscapeSqlValue(objEmployeePassport.PassportCopy) + "','" + SqlDate(objEmployeePassport.IssueDate) + "','" + SqlDate(objEmployeePassport.ValidTill) + "'";
                SmartOfficePayroll_ExecuteNonQuery(sqlQuery);
            }
            finally
            {
                CloseConnection();
            }

        }

        /// <summary>
        /// Update Employee Passport
        /// </summary>
        public void UpdateEmployeePassport(EmployeePassport objEmployeePassport)
        {
            try
            {
                OpenConnection();

                // EmployeeId is also rewritten, so this update can move a passport to another
                // employee. The dates follow the culture-independent formatting used in the insert.
                string sqlQuery = @"UPDATE EmployeePassport SET EmployeeId ='" + objEmployeePassport.EmployeeId + "', Name ='" + EscapeSqlValue(objEmployeePassport.Name) + "', SurName = '" + EscapeSqlValue(objEmployeePassport.SurName) + "', MiddleName ='" + EscapeSqlValue(objEmployeePassport.MiddleName) + "', GivenName = '" + EscapeSqlValue(objEmployeePassport.GivenName) + "', Address1 ='" + EscapeSqlValue(objEmployeePassport.Address1) + "'," +
                " Address2 = '" + EscapeSqlValue(objEmployeePassport.Address2) + "', Address3 ='" + EscapeSqlValue(objEmployeePassport.Address3) + "', CurrentlyWith = '" + EscapeSqlValue(objEmployeePassport.CurrentlyWith) + "', Country ='" + EscapeSqlValue(objEmployeePassport.Country) + "', PassportNo = '" + EscapeSqlValue(objEmployeePassport.PassportNo) + "', PassportType ='" + EscapeSqlValue(objEmployeePassport.PassportType) + "'," +
                "IssuePlace='" + EscapeSqlValue(objEmployeePassport.IssuePlace) + "',IssueCity='" + EscapeSqlValue(objEmployeePassport.IssueCity) + "',IssueDate='" + SqlDate(objEmployeePassport.IssueDate) + "',PassportCopy='" + EscapeSqlValue(objEmployeePassport.PassportCopy) + "',ValidTill='" + SqlDate(objEmployeePassport.ValidTill) + "' WHERE  EmployeePassportId = '" + objEmployeePassport.EmployeePassportId + "'";
                // The WHERE clause matches on EmployeePassportId only, so the update reaches the
                // row even after its EmployeeId has been changed.
                SmartOfficePayroll_ExecuteNonQuery(sqlQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Formats a date as culture-independent ISO 8601 text. A null value becomes an empty string.
        /// </summary>
        private static string SqlDate(object value)
        {
            // A DateTime becomes text such as year-month-dayThour:minute:second, with a literal T
            // between the date and the time. A value that is not IFormattable, such as a string,
            // is written as it is, because the format specifier is ignored for it.
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-ddTHH:mm:ss}", value);
        }
    }
}
