/*
 * Holds one work code record: an id, short and full names and a description, with no logic.
 */
namespace ralroNor.ClassObj
{
    public class WorkCode
    {
        public int WorkCodeId { get; set; }
        public string WorkCodeSName { get; set; }
        public string WorkCodeFName { get; set; }
        public string Description { get; set; }
    }
}
