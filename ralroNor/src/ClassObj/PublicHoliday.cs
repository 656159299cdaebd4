/*
 * Describes one public holiday in a holiday group for a company. The date is a string, and three
 * independent booleans mark it as mandatory, as restricted, or as restricting comp-off grants.
 */
namespace ralroNor.ClassObj
{
    public class PublicHoliday
    {
        public int CompanyId { get; set; }
        public int HolidayGroupId { get; set; }
        public bool IsMandatoryHoliday { get; set; }
        public bool IsRestrictCompOffGrant { get; set; }
        public bool IsRestrictedHoliday { get; set; }
        public string PublicHolidayDate { get; set; }
        public int PublicHolidayId { get; set; }
        public string PublicHolidayName { get; set; }
        public string PublicHolidayType { get; set; }
        public string Remarks { get; set; }
    }
}
