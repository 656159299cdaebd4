/*
 * A flat property bag, with no behavior, that pairs an employee's id, code, name and company,
 * category and department short names with a financial year, status and lock fields.
 */
namespace TorroTec.Models
{
    public class ITDeclarationIsLock
    {
        public int  EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName  { get; set; }
        public int  ITDeclarationIsRelesedLockId   { get; set; }
        public int  FinancialYear   { get; set; }
        public string EmployeeIds  { get; set; }
        public string  Status { get; set; }
        public string  Flag { get; set; }
        /// <summary>
        /// This is an int, not a bool, so it can hold values other than 0 and 1.
        /// </summary>
        public int IsRelesedLock { get; set; }
        public string CompanySName { get; set; }
        public string CategorySName { get; set; }
        public string DepartmentSName { get; set; }  

    }
}
