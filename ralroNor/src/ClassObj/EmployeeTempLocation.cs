/*
 * Holds one route record for an employee: origin and destination addresses, distance and duration
 * kept as text, and the update time.
 */
using System;

namespace ralroNor.ClassObj
{
    public class EmployeeTempLocation
    {
        public string destinationAddress { get; set; }
        public string Distance { get; set; }
        public string Duration { get; set; }
        public int EmployeeId { get; set; }
        public string originAddress { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
