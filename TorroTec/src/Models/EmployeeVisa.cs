/*
 * Stores one visa of an employee: the country, type, number, issue date, expiry in ValidTill, and
 * VisaCopy as a string.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeVisa
    {
        public int EmployeeVisaId { get; set; }
        public int EmployeeId { get; set; }
        public string Name { get; set; }
        public string Country { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime ValidTill { get; set; }
        public string VisaType { get; set; }
        public string VisaNumber { get; set; }
        public string VisaCopy { get; set; }
    }
}
