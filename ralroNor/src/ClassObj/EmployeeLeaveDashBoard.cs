/*
 * Holds one row of an employee leave summary, with code, name, designation, photo link and an
 * integer incident count, and no logic.
 */
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    public class EmployeeLeaveDashBoard
    {
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string Designaition { get; set; }
        public int NoOfIncident { get; set; }
        public string EmployeePhotoUrl { get; set; }
    }
}
