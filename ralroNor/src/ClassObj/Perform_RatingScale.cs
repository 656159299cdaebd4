/*
 * Defines a rating scale: an id, a name, TotalStarNumber and ten point labels, Point1Scale to
 * Point10Scale. RatingScaleId, TotalStarNumber and the ten labels also appear on
 * Perform_EmployeesPerformReview, which carries a scale inline.
 */
namespace ralroNor.ClassObj
{
    public class Perform_RatingScale
    {
        public string Point10Scale { get; set; }
        public string Point1Scale { get; set; }
        public string Point2Scale { get; set; }
        public string Point3Scale { get; set; }
        public string Point4Scale { get; set; }
        public string Point5Scale { get; set; }
        public string Point6Scale { get; set; }
        public string Point7Scale { get; set; }
        public string Point8Scale { get; set; }
        public string Point9Scale { get; set; }
        public int RatingScaleId { get; set; }
        public string ScaleName { get; set; }
        public int TotalStarNumber { get; set; }
    }
}
