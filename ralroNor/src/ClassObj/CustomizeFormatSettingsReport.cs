/*
 * Holds the settings of a custom output format: nine data field slots, each with its own field,
 * format, header and prefix text, plus separator, file name and extension, in, out and break
 * texts, and int on/off switches.
 */
namespace ralroNor.ClassObj
{
    public class CustomizeFormatSettingsReport
    {
        public string BreakInText { get; set; }
        public string BreakOutText { get; set; }
        public int CreateFileLastDownload { get; set; }
        /// <summary>
        /// Slot one of nine. Each slot N repeats the same four strings DataFieldN,
        /// DataFieldNFormat, DataFieldNHeader and DataFieldNPrefixText, so adding a slot means
        /// adding all four.
        /// </summary>
        public string DataField1 { get; set; }
        public string DataField1Format { get; set; }
        public string DataField1Header { get; set; }
        public string DataField1PrefixText { get; set; }
        public string DataField2 { get; set; }
        public string DataField2Format { get; set; }
        public string DataField2Header { get; set; }
        public string DataField2PrefixText { get; set; }
        public string DataField3 { get; set; }
        public string DataField3Format { get; set; }
        public string DataField3Header { get; set; }
        public string DataField3PrefixText { get; set; }
        public string DataField4 { get; set; }
        public string DataField4Format { get; set; }
        public string DataField4Header { get; set; }
        public string DataField4PrefixText { get; set; }
        public string DataField5 { get; set; }
        public string DataField5Format { get; set; }
        public string DataField5Header { get; set; }
        public string DataField5PrefixText { get; set; }
        public string DataField6 { get; set; }
        public string DataField6Format { get; set; }
        public string DataField6Header { get; set; }
        public string DataField6PrefixText { get; set; }
        public string DataField7 { get; set; }
        public string DataField7Format { get; set; }
        public string DataField7Header { get; set; }
        public string DataField7PrefixText { get; set; }
        public string DataField8 { get; set; }
        public string DataField8Format { get; set; }
        public string DataField8Header { get; set; }
        public string DataField8PrefixText { get; set; }
        public string DataField9 { get; set; }
        public string DataField9Format { get; set; }
        public string DataField9Header { get; set; }
        public string DataField9PrefixText { get; set; }
        public string EmpCodeSuffixText { get; set; }
        public string EmpDCodeSuffixText { get; set; }
        /// <summary>
        /// A string, so a separator longer than one character can be held.
        /// </summary>
        public string FieldSeparator { get; set; }
        public string FileExtension { get; set; }
        public string FileNameFormat { get; set; }
        public string InText { get; set; }
        /// <summary>
        /// The Is* switches and ShowHeader are ints, not bools, so read and set them as numbers.
        /// </summary>
        public int IsCoFirstLatPunch { get; set; }
        /// <summary>
        /// IsPrefix is an int switch and PrefixText a separate string; this class does not link the
        /// two.
        /// </summary>
        public int IsPrefix { get; set; }
        public int IsThirdPartyFormat { get; set; }
        /// <summary>
        /// Held as text, so it must be parsed before any date comparison.
        /// </summary>
        public string LastLogDownloadDate { get; set; }
        public string OutText { get; set; }
        public string PrefixText { get; set; }
        public int ShowHeader { get; set; }
    }
}
