/*
 * Stores one passport of an employee. It holds the holder's name parts, the number and type, the
 * issue and expiry dates, the issue place and city, three address lines, the CurrentlyWith text,
 * the country, and PassportCopy as a string.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeePassport
    {
        public int EmployeePassportId { get; set; }
        public int EmployeeId { get; set; }
        public string Name { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime ValidTill { get; set; }
        public string SurName { get; set; }
        public string MiddleName { get; set; }
        public string GivenName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string CurrentlyWith { get; set; }
        public string Country { get; set; }
        public string PassportNo { get; set; }
        public string PassportType { get; set; }
        public string IssuePlace { get; set; }
        public string IssueCity { get; set; }
        public string PassportCopy { get; set; }
    }
}
