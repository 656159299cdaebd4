/*
 * Describes a review structure: a name, a ReviewPeroid string, a form open day, and close-day
 * counts for employees, managers and direct reportees. It also has int flags for who reviews whom,
 * which managers are included, and who stays anonymous.
 */
namespace ralroNor.ClassObj
{
    public class Perform_ReviewStructure
    {
        /// <summary>
        /// FormOpenDay and the three NumberOfDaysFormClose... counts are plain ints. Nothing here
        /// bounds them or relates them to ReviewPeroid.
        /// </summary>
        public int FormOpenDay { get; set; }
        public int IsDirectEmployeeReviewManager { get; set; }
        public int IsEmployeeReviewHimself { get; set; }
        public int IsIncludePrimaryManager { get; set; }
        public int IsIncludeSecondaryManager { get; set; }
        public int IsMakeAnnonymousEmployee { get; set; }
        public int IsMakeAnnonymousManager { get; set; }
        public int IsManagerReviewEmployee { get; set; }
        public int IsReviewPeerEmployee { get; set; }
        public int NumberOfDaysFormCloseDirectReportee { get; set; }
        public int NumberOfDaysFormCloseEmployee { get; set; }
        public int NumberOfDaysFormCloseManager { get; set; }
        public string ReviewPeroid { get; set; }
        public int ReviewStructureId { get; set; }
        public string ReviewStructureName { get; set; }
    }
}
