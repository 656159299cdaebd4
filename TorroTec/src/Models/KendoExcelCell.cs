/*
 * Describes one cell of an exported Excel sheet: its text value, column span, font, colours,
 * alignment, header type and border flag.
 */
using System;

namespace TorroTec.Models
{
    public class KendoExcelCell
    {
        public short colSpan { get; set; }
        public short fontSize { get; set; }
        public string HeaderType { get; set; }
        public string value { get; set; }
        /// <summary>
        /// textAlign, hAlign and vAlign are separate free strings, and nothing here checks their
        /// values.
        /// </summary>
        public string textAlign { get; set; }
        public bool bold { get; set; }
        public bool italic { get; set; }
        public string color { get; set; }
        public string background { get; set; }
        public string fontName { get; set; }
        public string hAlign { get; set; }
        public bool IsShowBorder { get; set; }
        public string vAlign { get; set; }
    }
}
