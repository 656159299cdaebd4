/*
 * Carries one competency: its int id, CompetencyRepositaryId, with a name and a description.
 */
namespace ralroNor.ClassObj
{
    public class Perform_CompetencyRepositary
    {
        public string CompetencyDescription { get; set; }
        public string CompetencyName { get; set; }
        public int CompetencyRepositaryId { get; set; }
    }
}
