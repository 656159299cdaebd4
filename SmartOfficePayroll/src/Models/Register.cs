/*
 * Holds one employee's line of the monthly register as flat properties. There are nine fields
 * about the employee, then a Value and Color pair for each day number from 1 to 31, so each day
 * can be read by name as its own column.
 */
namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// A row of the monthly attendance register: the employee and, per day of the month, the status code and the
    /// colour it is shown in.
    /// </summary>
    public class Register
    {
        /// <summary>
        /// EmployeeId is the only numeric field; every other property is a string.
        /// </summary>
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string Designation { get; set; }
        public string EmployementType { get; set; }
        public string Location { get; set; }
        public string Grade { get; set; }
        public string Team { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// The number in each name is the day of the month counted from 1: Day1Value holds the
        /// first day's status code.
        /// </summary>
        public string Day1Value { get; set; }
        /// <summary>
        /// Each Color goes with the Value of the same day number and gives the colour that code is
        /// shown in.
        /// </summary>
        public string Day1Color { get; set; }
        public string Day2Value { get; set; }
        public string Day2Color { get; set; }
        public string Day3Value { get; set; }
        public string Day3Color { get; set; }
        public string Day4Value { get; set; }
        public string Day4Color { get; set; }
        public string Day5Value { get; set; }
        public string Day5Color { get; set; }
        public string Day6Value { get; set; }
        public string Day6Color { get; set; }
        public string Day7Value { get; set; }
        public string Day7Color { get; set; }
        public string Day8Value { get; set; }
        public string Day8Color { get; set; }
        public string Day9Value { get; set; }
        public string Day9Color { get; set; }
        /// <summary>
        /// The names have no zero padding, so when sorted as text Day10 comes before Day2.
        /// </summary>
        public string Day10Value { get; set; }
        public string Day10Color { get; set; }
        public string Day11Value { get; set; }
        public string Day11Color { get; set; }
        public string Day12Value { get; set; }
        public string Day12Color { get; set; }
        public string Day13Value { get; set; }
        public string Day13Color { get; set; }
        public string Day14Value { get; set; }
        public string Day14Color { get; set; }
        public string Day15Value { get; set; }
        public string Day15Color { get; set; }
        public string Day16Value { get; set; }
        public string Day16Color { get; set; }
        public string Day17Value { get; set; }
        public string Day17Color { get; set; }
        public string Day18Value { get; set; }
        public string Day18Color { get; set; }
        public string Day19Value { get; set; }
        public string Day19Color { get; set; }
        public string Day20Value { get; set; }
        public string Day20Color { get; set; }
        public string Day21Value { get; set; }
        public string Day21Color { get; set; }
        public string Day22Value { get; set; }
        public string Day22Color { get; set; }
        public string Day23Value { get; set; }
        public string Day23Color { get; set; }
        public string Day24Value { get; set; }
        public string Day24Color { get; set; }
        public string Day25Value { get; set; }
        public string Day25Color { get; set; }
        public string Day26Value { get; set; }
        public string Day26Color { get; set; }
        public string Day27Value { get; set; }
        public string Day27Color { get; set; }
        public string Day28Value { get; set; }
        public string Day28Color { get; set; }
        /// <summary>
        /// Pairs for days 29 to 31 exist on every row, whatever the month's length; February has no
        /// day 30 or 31.
        /// </summary>
        public string Day29Value { get; set; }
        public string Day29Color { get; set; }
        public string Day30Value { get; set; }
        public string Day30Color { get; set; }
        /// <summary>
        /// Day31 is the last pair; there is no property after it.
        /// </summary>
        public string Day31Value { get; set; }
        public string Day31Color { get; set; }
    }
}
