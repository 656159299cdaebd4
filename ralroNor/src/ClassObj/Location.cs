/*
 * Plain data holder for one location: every member is an auto-property, only LocationId is
 * numeric, and the coordinates and Radius are kept as strings.
 */
namespace ralroNor.ClassObj
{
    public class Location
    {
        public string eMail { get; set; }
        public string LocationCode { get; set; }
        public string LocationFullAddress { get; set; }
        public int LocationId { get; set; }
        public string LocationLattitude { get; set; }
        public string LocationLongitude { get; set; }
        public string LocationName { get; set; }
        public string Radius { get; set; }
    }
}
