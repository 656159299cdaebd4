/*
 * Shift group record with code, name, description and two shift id properties, a string and a
 * list; nothing here keeps them matched.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class ShiftGroup
    {
        public string Description { get; set; }
        public string ShiftGroupCode { get; set; }
        public string ShiftGroupName { get; set; }
        public List<string> ShiftIdList { get; set; }
        public string ShiftIds { get; set; }
    }
}
