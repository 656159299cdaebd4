/*
 * Holds one process-wide error message in a public static field that any caller can set and read.
 */
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public static class PayrollProcessDashBoardManagement
    {
        public static void SetErrorMessage(string _ErrorMessage)
        {
            ErrorMessage = _ErrorMessage;
        }
        public static string GetErrorMessage()
        {
            return ErrorMessage;
        }
        public static string ErrorMessage = "";
    }
}
