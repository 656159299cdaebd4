using System;

namespace TorroTec.Models
{
    /// <summary>
    /// One import of a payroll Excel sheet (row of PRoll_ImportExcelLogs).
    /// </summary>
    public class ImportExcelLogs
    {
        public DateTime PayrollMonth { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ExcelFormatName { get; set; }
        public string ModifiedBy { get; set; }
    }
}
