/*
 * Holds a company's branch names, addresses, tax numbers, group ids and responsible person details
 * as plain properties.
 */
namespace ralroNor.ClassObj
{
    public class Company
    {
        public string BranchAddress { get; set; }
        public string BranchPANNo { get; set; }
        public string BranchShortName { get; set; }
        public string BranchTanNo { get; set; }
        public string CompanyAddress { get; set; }
        public string CompanySName { get; set; }
        /// <summary>
        /// ESIGroupId, PFGroupId and PTGroupId are ints, so a group that is never set reads 0.
        /// </summary>
        public int ESIGroupId { get; set; }
        public string MasterCompanyName { get; set; }
        public int PFGroupId { get; set; }
        public string Place { get; set; }
        public int PTGroupId { get; set; }
        public string ResPersonDesignation { get; set; }
        public string ResPersonFatherName { get; set; }
        public string ResponsiblePerson { get; set; }
    }
}
