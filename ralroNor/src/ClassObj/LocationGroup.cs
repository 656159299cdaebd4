/*
 * Holds one location group with no logic. Its locations can be carried as the string list
 * LocationIdList or as the single string LocationIds, and nothing here keeps the two in step.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class LocationGroup
    {
        public string Description { get; set; }
        public string LocationGroupCode { get; set; }
        public string LocationGroupName { get; set; }
        public List<string> LocationIdList { get; set; }
        public string LocationIds { get; set; }
    }
}
