/*
 * Holds one candidate's bank details, tied to the candidate through CandidateId.
 */
namespace ralroNor.ClassObj
{
    /// <summary>
    /// Bank account of a candidate (proll_CandidateBanking).
    /// </summary>
    public class CandidateBanking
    {
        public int CandidateBankingId { get; set; }
        public int CandidateId { get; set; }
        public string BankName { get; set; }
        public string Branch { get; set; }
        public string IFSC { get; set; }
        /// <summary>
        /// Kept as a string, so leading zeros and long digit runs are not lost.
        /// </summary>
        public string AccountNumber { get; set; }
        public string AccountHolderName { get; set; }
    }
}
