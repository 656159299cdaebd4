/*
 * Loads working, active employees together with their department short name. The inherited
 * connection is opened for the query and closed in finally, even when the fill throws.
 */
namespace TorroTec.DataAccessLayer
{
    using System.Data;

    public class GeneralEmailManagement : DatabaseGlobal
    {
        public DataTable GetEmpDataTable()
        {
            DataSet objDS = new DataSet();
            try
            {
                OpenConnection();
                // The inner join leaves out any employee whose DepartmentId matches no row in
                // Departments.
                string strQuery = "SELECT Employees.*,DepartmentSName FROM   Employees inner join Departments on " +
                                    "Employees.DepartmentId=Departments.DepartmentId    WHERE Employees.RecordStatus=1" +
                                    "  and Employees.Status='Working'";
                SmartOfficePayroll_FillDataset(strQuery, "", objDS, "");
            }
            finally
            {
                objDS.Dispose();
                CloseConnection();
            }
            return objDS.Tables[0];
        }
    }
}
