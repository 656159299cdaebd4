/*
 * Holds a partner's name, company name, email, address and mobile number as five string
 * properties, with no logic.
 */
namespace ralroNor.ClassObj
{
    public class Partner
    {
        public string MobileNumber { get; set; }
        public string PartnerAddress { get; set; }
        public string PartnerCompanyName { get; set; }
        public string PartnerEmailId { get; set; }
        public string PartnerName { get; set; }
    }
}
