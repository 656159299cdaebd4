/*
 * Holds one grade master row: its id, code and name.
 */
namespace ralroNor.ClassObj
{
    public class Grade
    {
        public string GradeCode { get; set; }
        public int GradeId { get; set; }
        public string GradeName { get; set; }
    }
}
