/*
 * Holds a candidate's present and permanent address as two parallel sets of address, city, state
 * and pin code, tied to the candidate through CandidateId.
 */
namespace ralroNor.ClassObj
{
    /// <summary>
    /// Present and permanent address of a candidate (proll_CandidateAddress).
    /// </summary>
    public class CandidateAddress
    {
        public int CandidateAddressId { get; set; }
        public int CandidateId { get; set; }
        public string PresentAddress { get; set; }
        public string PresentCity { get; set; }
        public string PresentState { get; set; }
        /// <summary>
        /// Pin codes are strings, so leading zeros are kept as given.
        /// </summary>
        public string PresentPinCode { get; set; }
        public string PermanentAddress { get; set; }
        public string PermanentCity { get; set; }
        public string PermanentState { get; set; }
        public string PermanentPinCode { get; set; }
    }
}
