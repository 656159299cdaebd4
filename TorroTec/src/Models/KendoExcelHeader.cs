/*
 * Holds one extra row of the export: its cells, its height, its order and whether it is a header.
 */
using System;
using System.Collections.Generic;

namespace TorroTec.Models
{
    public class KendoExcelHeader
    {
        public List<KendoExcelCell> objKendoExcelCellList { get; set; }
        public bool IsHeader { get; set; }
        public int HeaderOrder { get; set; }
        public short height { get; set; }
    }
}
