/*
 * Holds a customer with its full address, its coordinates and two responsible contacts, each with
 * a name, mobile number and email. Lattitude and Longitude are strings, so they must be parsed
 * before any distance is worked out.
 */
namespace ralroNor.ClassObj
{
    public class HRMS_Customers
    {
        public string CustomerFullAddress { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string Description { get; set; }
        public string Lattitude { get; set; }
        public string Longitude { get; set; }
        public string ResponsiblePerson1EmailId { get; set; }
        public string ResponsiblePerson1MobileNumber { get; set; }
        public string ResponsiblePerson1Name { get; set; }
        public string ResponsiblePerson2EmailId { get; set; }
        public string ResponsiblePerson2MobileNumber { get; set; }
        public string ResponsiblePerson2Name { get; set; }
    }
}
