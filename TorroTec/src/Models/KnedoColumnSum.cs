/*
 * Names a sum for one cell number; ColumnSum is an int.
 */
using System;

namespace TorroTec.Models
{
    public class KnedoColumnSum
    {
        public short CellNumber { get; set; }
        public int ColumnSum { get; set; }
        public string ColumnSumName { get; set; }
    }
}
