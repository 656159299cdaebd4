/*
 * Holds the settings of one attendance export layout as plain strings: thirty-four column slots, a
 * serial-number start, three date formats and seven placeholder texts for empty values. The class
 * itself neither parses nor checks any of these values.
 */
namespace ralroNor.ClassObj
{
    /// <summary>
    /// Layout of the attendance export file (one row of ExcelAttendanceLogs_Report): Field1 to
    /// Field34 are the columns in file order, each "enabled$ColumnName$Header"; the other values
    /// are the text written for empty times and durations, the date formats and the first serial
    /// number.
    /// </summary>
    public class ExcelAttendanceLogs_Report
    {
        /// <summary>
        /// Position comes from the property number, not from the column named inside the value.
        /// Field1 is the first column of the file and Field34 the last, so moving a column means
        /// moving its value to another FieldN.
        /// </summary>
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string Field6 { get; set; }
        public string Field7 { get; set; }
        public string Field8 { get; set; }
        public string Field9 { get; set; }
        public string Field10 { get; set; }
        public string Field11 { get; set; }
        public string Field12 { get; set; }
        public string Field13 { get; set; }
        public string Field14 { get; set; }
        public string Field15 { get; set; }
        public string Field16 { get; set; }
        public string Field17 { get; set; }
        public string Field18 { get; set; }
        public string Field19 { get; set; }
        public string Field20 { get; set; }
        public string Field21 { get; set; }
        public string Field22 { get; set; }
        public string Field23 { get; set; }
        public string Field24 { get; set; }
        public string Field25 { get; set; }
        public string Field26 { get; set; }
        public string Field27 { get; set; }
        public string Field28 { get; set; }
        public string Field29 { get; set; }
        public string Field30 { get; set; }
        public string Field31 { get; set; }
        public string Field32 { get; set; }
        public string Field33 { get; set; }
        public string Field34 { get; set; }
        /// <summary>
        /// A string, so it must be parsed to a number before serial numbers are counted from it.
        /// </summary>
        public string SlNoStartFrom { get; set; }
        /// <summary>
        /// These are the format strings for the attendance date and for the in and out date-times;
        /// each is a separate setting, so in and out may use different formats.
        /// </summary>
        public string AttDateFormat { get; set; }
        public string InDateTimeFormat { get; set; }
        public string OutDateTimeFormat { get; set; }
        /// <summary>
        /// In and out times each have two null-value settings, a plain one and a Field one, and
        /// these are stored separately.
        /// </summary>
        public string AttInTimeNullValue { get; set; }
        public string AttOutTimeNullValue { get; set; }
        public string AttInTimeFieldNullValue { get; set; }
        public string AttOutTimeFieldNullValue { get; set; }
        /// <summary>
        /// Text written in place of an empty work duration, late-by or early-by value.
        /// </summary>
        public string WorkDurationNullValue { get; set; }
        public string LateByNullValue { get; set; }
        public string EarlyByNullValue { get; set; }
    }
}
