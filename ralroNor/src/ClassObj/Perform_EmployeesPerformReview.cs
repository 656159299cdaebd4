/*
 * Represents one rated question in an employee's review. It joins question, section, competency
 * and rating-scale data with the rating given. Ten PointNScale strings and TotalStarNumber
 * describe the scale inline, and decimal weightage and rating values sit beside the int star
 * count.
 */
namespace ralroNor.ClassObj
{
    public class Perform_EmployeesPerformReview
    {
        public decimal ActualWeightage { get; set; }
        public string CompetencyName { get; set; }
        public int CompetencyRepositaryId { get; set; }
        public string Description { get; set; }
        public int EmployeesPerformReviewId { get; set; }
        public string FullFileName { get; set; }
        public decimal GivenRating { get; set; }
        public int GivenStarRating { get; set; }
        /// <summary>
        /// PerStarWeightage, GivenStarRating, GivenRating and ActualWeightage are stored
        /// separately. Nothing here computes one from the others, so whoever fills them must keep
        /// them consistent.
        /// </summary>
        public decimal PerStarWeightage { get; set; }
        /// <summary>
        /// The ten labels, Point1Scale to Point10Scale, are independent strings. Declaring
        /// Point10Scale first is only ordering.
        /// </summary>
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
        public string Question { get; set; }
        public string QuestionTitle { get; set; }
        public string RatingDescription { get; set; }
        public int RatingScaleId { get; set; }
        public int SectionId { get; set; }
        public string SectionName { get; set; }
        public int TotalStarNumber { get; set; }
    }
}
