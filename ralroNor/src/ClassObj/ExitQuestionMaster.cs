/*
 * Holds one exit question with its display order and an int active flag.
 */
namespace ralroNor.ClassObj
{
    public class ExitQuestionMaster
    {
        public int DisplayOrderId { get; set; }
        public string ExitQuestion { get; set; }
        public int ExitQuestionId { get; set; }
        public int IsActive { get; set; }
    }
}
