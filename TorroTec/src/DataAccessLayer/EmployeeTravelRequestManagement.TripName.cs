namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTravelRequestManagement : DatabaseGlobal
    {
        /// <summary>
        /// The trip name of a travel request; empty when the request does not exist.
        /// </summary>
        public string GetTripNameByEmployeeTravelRequestID(int EmployeeTravelRequestID)
        {
            try
            {
                OpenConnection();
                return SmartOfficePayroll_ExecuteScalarStringWithParameters("Select TripName from PRoll_EmployeeTravelRequest where EmployeeTravelRequestID=@p0", "", EmployeeTravelRequestID);
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}
