/*
 * Collects the extra parts of an Excel export: header rows and footer rows, both of type
 * KendoExcelHeader, and KnedoColumnSum entries.
 */
using System;
using System.Collections.Generic;

namespace TorroTec.Models
{
    public class KendoExcelExportModel
    {
        public List<KnedoColumnSum> objKnedoColumnSumList { get; set; }
        public List<KendoExcelHeader> objKendoExcelHeader { get; set; }
        public List<KendoExcelHeader> objKendoExcelFooter { get; set; }
    }
}
