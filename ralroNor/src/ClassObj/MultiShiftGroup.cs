/*
 * Represents a shift group with an int id and two name strings. Its shifts can be carried as the
 * string list MultiShiftListIds or as the single string ShiftIds.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class MultiShiftGroup
    {
        public string MultiShiftGroupFName { get; set; }
        public int MultiShiftGroupId { get; set; }
        public string MultiShiftGroupSName { get; set; }
        public List<string> MultiShiftListIds { get; set; }
        public string ShiftIds { get; set; }
    }
}
