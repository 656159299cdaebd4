namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// The five counters of the attendance dashboard graph (present, absent, late, early, leave days).
    /// </summary>
    public class DashBoard
    {
        public string Category1 { get; set; }
        public int ValueCategory1 { get; set; }
        public string Category2 { get; set; }
        public int ValueCategor2 { get; set; }
        public string Category3 { get; set; }
        public int ValueCategory3 { get; set; }
        public string Category4 { get; set; }
        public int ValueCategory4 { get; set; }
        public string Category5 { get; set; }
        public int ValueCategory5 { get; set; }
    }
}
